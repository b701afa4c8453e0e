/*
 * Keeps the publishing queue, the current selection, a clipboard of item copies and a registry of
 * item GUIDs as static state shared by the whole program. Selection commands keep SelectedItems
 * and each item's IsSelected flag in step, with LastSelectedItem as the anchor for Shift ranges.
 * The keyboard navigation methods move a title or comment "cell" highlight between rows by calling
 * SelectItem or MultiselectItem. Most selection and edit commands return at once while the
 * processing flag is set. Clipboard copies are made by serializing an item and loading it back
 * with a new ID. Load and Serialize map the queue to XML, and changes are persisted through
 * PublishingServices.Save.
 */
using Framework.Publishing.Descriptors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Framework.Publishing
{
    public sealed class QueueManager : BaseNotifier
    {
        #region Member Variables

        /// <summary>
        /// Guards only the three flag fields below. The collections are not locked and are changed
        /// on whatever thread calls in, apart from Clear and RemoveCompletedItems, which marshal to
        /// gDispatcher.
        /// </summary>
        private static object SyncObject = new object();
        
        /// <summary>
        /// While true, Clear and the selection, publish, cancel and delete commands return without
        /// changing anything. Set through SetProcessingState.
        /// </summary>
        private static bool _ProcessingState;

        /// <summary>
        /// Defaults to false. Serialize writes its attribute only when it is true.
        /// </summary>
        private static bool _AutoUploadClips = false;

        /// <summary>
        /// Defaults to true, and Serialize always writes it.
        /// </summary>
        private static bool _AutoUploadStills = true;

        /// <summary>
        /// Guard for SetDestinations: while its loop runs, a nested call returns at once instead of
        /// walking the items again.
        /// </summary>
        static bool IgnoreDestinationChanges;

        /// <summary>
        /// Captured in the static constructor, so it is the dispatcher of whichever thread first
        /// touched this class.
        /// </summary>
        public static Dispatcher gDispatcher;

        /// <summary>
        /// Anchor for Shift range selection. It is set by single selection, Ctrl-add,
        /// ForceSelectedItems and paste, and left unchanged by a Shift range.
        /// </summary>
        static QueueItem LastSelectedItem;

        /// <summary>
        /// GUIDs registered through TryAddID. GenerateUniqueID only avoids them and never adds to
        /// the list. Lookups are linear.
        /// </summary>
        static List<Guid> UniqueIdentifiers = new List<Guid>();
        
        #endregion
        #region Properties

        /// <summary>
        /// Reads and writes go through SyncObject, so another thread sees the latest value.
        /// </summary>
        public static bool AutoUploadClips
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _AutoUploadClips;
                }
                return value;
            }
            set
            {
                lock (SyncObject)
                {
                    _AutoUploadClips = value;
                }
            }
        }

        public static bool AutoUploadStills
        {
            get
            {
                bool value = false;
                lock (SyncObject)
                {
                    value = _AutoUploadStills;
                }
                return value;
            }
            set
            {
                lock (SyncObject)
                {
                    _AutoUploadStills = value;
                }
            }
        }

        #region ClipboardItems
        /// <summary>
        /// Replaced with a new wrapper on every clipboard change. A wrapper taken after Cut or Copy
        /// wraps the live _ClipboardItems list, so it empties when ClearClipboard runs.
        /// </summary>
        public static ReadOnlyCollection<QueueItem> ClipboardItems { get; private set; }
        #endregion
        #region QueueItems

        /// <summary>
        /// All queued items
        /// </summary>
        public static ObservableCollection<QueueItem> QueueItems { get; private set; }

        #endregion
        #region SelectedItems

        /// <summary>
        /// All selected items
        /// </summary>
        public static ObservableCollection<QueueItem> SelectedItems { get; private set; }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Runs on first use of the class. Dispatcher.CurrentDispatcher returns the dispatcher of
        /// that thread, creating one if the thread has none.
        /// </summary>
        static QueueManager()
        {
            QueueItems = new ObservableCollection<QueueItem>();
            SelectedItems = new ObservableCollection<QueueItem>();
            gDispatcher = Dispatcher.CurrentDispatcher;
            _ClipboardItems = new List<QueueItem>();
            ClipboardItems = new ReadOnlyCollection<QueueItem>(new List<QueueItem>());
        }

        #endregion

        #region Methods


        /// <summary>
        /// Ignored while processing. Off the dispatcher thread the clear is queued with
        /// BeginInvoke, so it has not yet happened when this returns. SelectedItems is not touched.
        /// </summary>
        public static void Clear()
        {
            if (GetProcessingState()) return;

            if (gDispatcher.CheckAccess())
            {
                QueueItems.Clear();
                return;
            }
            gDispatcher.BeginInvoke((Action)delegate
            {
                QueueItems.Clear();
            });

        }

        /// <summary>
        /// Ends editing, drops every highlight and selection, and nulls the anchor. SelectItem,
        /// ForceSelectedItems and paste call it before building a new selection.
        /// </summary>
        public static void ClearSelections()
        {
            if (GetProcessingState()) return;

            // Only the first selected item found editing is closed here. ResetHighlightSelections
            // then clears the editing flags on every item in QueueItems as well.
            QueueItem qItem = SelectedItems.Where(qItem2 => qItem2.IsTitleEditing || qItem2.IsCommentEditing).FirstOrDefault();
            if (qItem != null)
            {
                qItem.IsCommentEditing =
                    qItem.IsTitleEditing = false;
            }
            ResetHighlightSelections();
            foreach (QueueItem item in SelectedItems)
            {
                item.IsSelected = false;
            }
            SelectedItems.Clear();
            LastSelectedItem = null;
        }
	
        /// <summary>
        /// Unlike most commands here, this runs even while processing. It enumerates a copy, so
        /// changes to SelectedItems made during the loop cannot break the enumeration.
        /// </summary>
        public static void QueueSelections()
        {
            foreach (QueueItem item in new List<QueueItem>(SelectedItems))
            {
                item.IsQueued = true;
				item.State = ProcessingState.Configured;
            }
            // Before saving, drops Complete items from the queue and zeroes the progress of Failed
            // ones.
            RemoveCompletedItems();
            PublishingServices.Save();
        }

        public static void UnqueueSelections()
        {
            foreach (QueueItem item in new List<QueueItem>(SelectedItems))
            {
                item.IsQueued = false;
				item.State = ProcessingState.Canceled;
            }
            RemoveCompletedItems();
            PublishingServices.Save();
        }

        /// <summary>
        /// Replaces the whole selection with one item, which also becomes the Shift anchor. A null
        /// item is ignored.
        /// </summary>
        public static void SelectItem(QueueItem item)
        {
            if (GetProcessingState() || item == null) return;

            ClearSelections();

            SelectedItems.Add(item);
            item.IsSelected = true;

            LastSelectedItem = item;
        }

        /// <summary>
        /// With nothing selected, this acts as SelectItem. Otherwise Ctrl alone toggles the item
        /// and Shift alone selects the range from the anchor. Any other modifier state, including
        /// none or Ctrl+Shift, leaves a non-empty selection unchanged.
        /// </summary>
        public static void MultiselectItem(QueueItem item)
        {
            if (GetProcessingState()) return;

            if (SelectedItems.Count > 0)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Allow item to be removed or added to the list
                    if (item.IsSelected)
                    {
                        // Removing an item updates both the collection and the item's own flag,
                        // which must agree.
                        SelectedItems.Remove(item);
                        item.IsSelected = false;

                        // Set the last selected item incase of another shift operation
                        if (LastSelectedItem == item)
                            LastSelectedItem = SelectedItems.LastOrDefault();

                    }
                    else if (!SelectedItems.Contains(item))
                    {
                        SelectedItems.Add(item);
                        item.IsSelected = true;

                        // A Ctrl-added item becomes the new anchor for a later Shift click.
                        LastSelectedItem = item;
                    }

                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // If the anchor was removed from the list, IndexOf returns -1 and the range
                    // starts at index 0, as with a null anchor.
                    int lastIndex = (LastSelectedItem == null) ? 0 : QueueItems.IndexOf(LastSelectedItem);
                    if (lastIndex < 0) lastIndex = 0;
                    // The clicked row. The anchor itself does not move during a Shift range.
                    int ItemIndex = QueueItems.IndexOf(item);

                    // Any open title or comment edit is closed before the range replaces the
                    // selection.
                    QueueItem qItem = SelectedItems.Where(qItem2 => qItem2.IsTitleEditing || qItem2.IsCommentEditing).FirstOrDefault();
                    if (qItem != null)
                    {
                        qItem.IsCommentEditing =
                            qItem.IsTitleEditing = false;
                    }

                    ResetHighlightSelections();
                    // Clicking the anchor row itself leaves the selection as it was, apart from
                    // the highlight reset above.
                    if (lastIndex != ItemIndex)
                    {
                        int minIndex = Math.Min(lastIndex, ItemIndex);
                        int maxIndex = Math.Max(lastIndex, ItemIndex);

                        // Remove any items up until the selected indexs
                        for (int idx = 0; idx < minIndex; idx++)
                        {
                            QueueItem item2 = QueueItems[idx];
                            SelectedItems.Remove(item2);
                            item2.IsSelected = false;
                        }

                        // Remove any items from the end until the selected indexs
                        for (int idx = QueueItems.Count - 1; idx > maxIndex; idx--)
                        {
                            QueueItem item2 = QueueItems[idx];
                            SelectedItems.Remove(item2);
                            item2.IsSelected = false;
                        }

                        // SelectedItems is rebuilt from the clicked row toward the anchor, so the
                        // anchor ends up last. For example, anchor 5 and click 2 adds rows
                        // 2,3,4,5, while anchor 2 and click 5 adds rows 5,4,3,2. Rows outside the
                        // range were already unflagged by the two loops above.
                        if (lastIndex > ItemIndex)
                        {
                            SelectedItems.Clear();
                            for (int idx = ItemIndex; idx <= lastIndex; idx++)
                            {
                                QueueItem item2 = QueueItems[idx];
                                SelectedItems.Add(item2);
                                if (!item2.IsSelected) item2.IsSelected = true;
                            }
                        }
                        if (lastIndex < ItemIndex)
                        {
                            SelectedItems.Clear();
                            for (int idx = ItemIndex; idx >= lastIndex; idx--)
                            {
                                QueueItem item2 = QueueItems[idx];
                                SelectedItems.Add(item2);
                                if (!item2.IsSelected) item2.IsSelected = true;
                            }
                        }
                    }
                }
            }
            else SelectItem(item);
        }
        
        /// <summary>
        /// Ignored while processing. LastSelectedItem is not updated, so the anchor may still point
        /// at this now unselected item.
        /// </summary>
        public static void RemoveSelection(QueueItem item)
        {
            if (GetProcessingState()) return;

            SelectedItems.Remove(item);
            item.IsSelected = false;
        }

        /// <summary>
        /// Replaces the selection with the non-null items of the collection. The last such item
        /// becomes the anchor. An empty collection just clears the selection, leaving the anchor
        /// null.
        /// </summary>
        public static void ForceSelectedItems(IEnumerable<QueueItem> collection)
        {
            if (GetProcessingState() || collection == null) return;

            ClearSelections();

            foreach (var item in collection)
            {
                if (item != null)
                {
                    SelectedItems.Add(item);
                    LastSelectedItem = item;
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Only Waiting, Canceled or Failed items are reset to Configured and marked as publishing.
        /// Items in any other state are left alone. The save and the processor launch happen even
        /// if no item changed.
        /// </summary>
        public static void PublishSelections()
        {
            if (GetProcessingState()) return;

            foreach (QueueItem item in SelectedItems)
            {
                if (item.State == ProcessingState.Waiting || item.State == ProcessingState.Canceled || item.State == ProcessingState.Failed)
                {
                    item.State = ProcessingState.Configured;
                    item.IsPublishing = true;
                }
            }
            PublishingServices.Save();
            PublishingServices.LaunchProcessor();
        }

        /// <summary>
        /// Every selected item not in the Waiting state becomes Canceled and stops publishing,
        /// whatever state it held before.
        /// </summary>
        public static void CancelSelections()
        {
            if (GetProcessingState()) return;

            foreach (QueueItem item in SelectedItems)
            {
                if (item.State != ProcessingState.Waiting)
                {
                    item.State = ProcessingState.Canceled;
                    item.IsPublishing = false;
                }
            }
            PublishingServices.Save();
        }

        /// <summary>
        /// Each item is marked uninitialized before it leaves the queue. SelectedItems is cleared
        /// only after the loop, because clearing it inside the loop would break the enumeration.
        /// The error state is then refreshed before saving.
        /// </summary>
        public static void DeleteSelections()
        {
            if (GetProcessingState()) return;

            foreach (QueueItem item in SelectedItems)
            {
                item.IsInitialized = false;
                QueueItems.Remove(item);
            }
            SelectedItems.Clear();
            PublishingServices.UpdateErrorState();
            PublishingServices.Save();
        }

        /// <summary>
        /// Makes the last entry of SelectedItems the anchor. After a Shift range that entry is the
        /// old anchor. With no selection the anchor becomes null.
        /// </summary>
        public static void ResetLastSelectedItem()
        {
            LastSelectedItem = SelectedItems.LastOrDefault();
        }

        /// <summary>
        /// Moves the highlight forward one cell, from title to comment on the same row, or from
        /// comment to the next row's title. It works only with no modifier or Shift alone.
        /// </summary>
        public static void SelectNextCell()
        {
            if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift) return;

            // The current cell is taken from the first selected item that has a title or comment
            // highlight.
            QueueItem item = SelectedItems.Where(sel => sel.IsTitleSelected || sel.IsCommentSelected).FirstOrDefault();
            if (item != null)
            {
                if (item.IsTitleSelected)
                {
                    item.IsTitleSelected = item.IsTitleEditing = false;
                    item.IsCommentSelected = true;
                }
                else if (item.IsCommentSelected)
                {
                    item.IsCommentEditing = false;
                    // Moving to the next row happens only when a single item is selected. With two
                    // or more, the comment stays highlighted and only its editing ends.
                    if (SelectedItems.Count < 2)
                    {
                        item.IsCommentSelected = false;
                        int idx = QueueItems.IndexOf(item);
                        // On the last row the comment highlight is dropped and no cell stays
                        // highlighted.
                        if (QueueItems.Count > idx + 1)
                        {
                            QueueItem item2 = QueueItems[idx + 1];
                            // With Shift, MultiselectItem extends a range from the anchor to the
                            // next row instead of replacing the selection.
                            if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(item2);
                            else MultiselectItem(item2);

                            item2.IsTitleSelected = true;
                        }
                    }
                }
            }
            else if (QueueItems.Count > 0)
            {
                // When no cell is highlighted, the first row's title is highlighted, and that row
                // is selected if it is not already.
                QueueItem item2 = QueueItems.FirstOrDefault();
                if (item2 != null)
                {
                    if (!item2.IsSelected) SelectItem(item2);
                    item2.IsTitleSelected = true;
                }
            }
        }

        /// <summary>
        /// Moves the highlight to the next row's comment. On the last row it only ends comment
        /// editing. If items are selected but none has a highlighted cell, nothing happens.
        /// </summary>
        public static void SelectNextComment()
        {
            if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift) return;

            if (SelectedItems.Count > 0)
            {
                QueueItem item = SelectedItems.Where(sel => sel.IsTitleSelected || sel.IsCommentSelected).FirstOrDefault();
                if (item != null)
                {
                    int sIdx = QueueItems.IndexOf(item);
                    if (QueueItems.Count > sIdx + 1)
                    {
                        item.IsCommentEditing = false;

                        QueueItem item2 = QueueItems[sIdx + 1];
                        if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(item2);
                        else MultiselectItem(item2);

                        item2.IsCommentSelected = true;
                    }
                    else item.IsCommentEditing = false;

                    return;
                }
            }
            else
            {
                // With an empty selection the first row is selected with its title highlighted,
                // not its comment.
                ResetHighlightSelections();
                QueueItem item2 = QueueItems.FirstOrDefault();
                if (item2 != null)
                {
                    SelectItem(item2);
                    item2.IsTitleSelected = true;
                }
            }
        }

        /// <summary>
        /// Same flow as SelectNextComment, but the next row gets the title highlight. Comment
        /// editing on the current item is ended before moving.
        /// </summary>
        public static void SelectNextTitle()
        {
            if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift) return;

            if (SelectedItems.Count > 0)
            {
                QueueItem item = SelectedItems.Where(qItem => qItem.IsTitleSelected || qItem.IsCommentSelected).FirstOrDefault();
                if (item != null)
                {
                    int sIdx = QueueItems.IndexOf(item);
                    if (QueueItems.Count > sIdx + 1)
                    {
                        item.IsCommentEditing = false;

                        QueueItem item2 = QueueItems[sIdx + 1];
                        if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(item2);
                        else MultiselectItem(item2);

                        item2.IsTitleSelected = true;
                    }
                    else item.IsTitleEditing = false;

                    return;
                }
            }
            else
            {
                ResetHighlightSelections();
                QueueItem item2 = QueueItems.FirstOrDefault();
                if (item2 != null)
                {
                    SelectItem(item2);
                    item2.IsTitleSelected = true;
                }
            }
        }
        
        /// <summary>
        /// Mirror of SelectNextCell: a comment moves back to the same row's title, and a title
        /// moves to the previous row's comment when a single item is selected. On the first row the
        /// title highlight is dropped.
        /// </summary>
        public static void SelectPreviousCell()
        {
            if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift) return;

            QueueItem item = SelectedItems.Where(sel => sel.IsTitleSelected || sel.IsCommentSelected).FirstOrDefault();
            if (item != null)
            {
                if (item.IsTitleSelected)
                {
                    item.IsTitleEditing = false;
                    if (SelectedItems.Count < 2)
                    {
                        item.IsTitleSelected = false;
                        int idx = QueueItems.IndexOf(item);
                        if (idx >= 1)
                        {
                            QueueItem item2 = QueueItems[idx - 1];
                            if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(item2);
                            else MultiselectItem(item2);

                            item2.IsCommentSelected = true;
                        }
                    }
                }
                else if (item.IsCommentSelected)
                {
                    item.IsCommentSelected = item.IsCommentEditing = false;
                    item.IsTitleSelected = true;
                }
            }
            else if (QueueItems.Count > 0)
            {
                QueueItem item2 = QueueItems.FirstOrDefault();
                if (item2 != null)
                {
                    if (!item2.IsSelected) SelectItem(item2);
                    item2.IsTitleSelected = true;
                }
            }
        }
        
        /// <summary>
        /// Moves to the previous row's comment. Comment editing on the current item always ends,
        /// even when it is already on the first row.
        /// </summary>
        public static void SelectPreviousComment()
        {
            if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift) return;

            if (SelectedItems.Count > 0)
            {
                QueueItem item = SelectedItems.Where(qItem => qItem.IsTitleSelected || qItem.IsCommentSelected).FirstOrDefault();
                if (item != null)
                {
                    int sIdx = QueueItems.IndexOf(item);
                    item.IsCommentEditing = false;
                    if (sIdx >= 1)
                    {
                        QueueItem item2 = QueueItems[sIdx - 1];
                        if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(item2);
                        else MultiselectItem(item2);

                        item2.IsCommentSelected = true;
                        return;
                    }
                }
            }
            else
            {
                ResetHighlightSelections();
                QueueItem item2 = QueueItems.FirstOrDefault();
                if (item2 != null)
                {
                    SelectItem(item2);
                    item2.IsTitleSelected = true;
                }
            }
        }

        /// <summary>
        /// Moves to the previous row's title. When there is no previous row, only comment editing
        /// ends.
        /// </summary>
        public static void SelectPreviousTitle()
        {
            if (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift) return;

            if (SelectedItems.Count > 0)
            {
                QueueItem item = SelectedItems.Where(qItem => qItem.IsTitleSelected || qItem.IsCommentSelected).FirstOrDefault();

                if (item != null)
                {
                    item.IsCommentEditing = false;
                    int sIdx = QueueItems.IndexOf(item);
                    if (sIdx >= 1)
                    {
                        QueueItem item2 = QueueItems[sIdx - 1];
                        if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(item2);
                        else MultiselectItem(item2);

                        item2.IsTitleSelected = true;
                        return;
                    }
                }
            }
            else
            {
                ResetHighlightSelections();
                QueueItem item2 = QueueItems.FirstOrDefault();
                if (item2 != null)
                {
                    SelectItem(item2);
                    item2.IsTitleSelected = true;
                }
            }
        }

        /// <summary>
        /// Jumps to the first row while keeping the column: a highlighted comment stays a comment,
        /// and a title or no highlight becomes a title.
        /// </summary>
        public static void SelectFirstItem()
        {
            QueueItem firstItem = QueueItems.FirstOrDefault();

            QueueItem item = SelectedItems.Where(qItem => qItem.IsCommentSelected || qItem.IsTitleSelected).FirstOrDefault();

            // Read before selecting, because SelectItem and the Shift path both reset every
            // highlight.
            bool isTitleSelected = (item == null) ? true : item.IsTitleSelected;

            if (firstItem != null)
            {
                // No modifier replaces the selection. Ctrl or Shift goes through MultiselectItem.
                // Other combinations leave the selection as it was.
                if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(firstItem);
                else if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift) MultiselectItem(firstItem);

                // The highlight is applied only if the row ended up selected. A Ctrl toggle may
                // have just deselected it.
                if (firstItem.IsSelected)
                {
                    ResetHighlightSelections();
                    firstItem.IsTitleSelected = isTitleSelected;
                    if (!firstItem.IsTitleSelected) firstItem.IsCommentSelected = true;
                }
            }
        }

        /// <summary>
        /// Mirror of SelectFirstItem for the last row.
        /// </summary>
        public static void SelectLastItem()
        {
            QueueItem lastItem = QueueItems.LastOrDefault();

            QueueItem item = SelectedItems.Where(qItem => qItem.IsCommentSelected || qItem.IsTitleSelected).FirstOrDefault();

            bool isTitleSelected = (item == null) ? true : item.IsTitleSelected;
            
            if (lastItem != null)
            {
                if (Keyboard.Modifiers == ModifierKeys.None) SelectItem(lastItem);
                else if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift) MultiselectItem(lastItem);

                if (lastItem.IsSelected)
                {
                    ResetHighlightSelections();
                    lastItem.IsTitleSelected = isTitleSelected;
                    if (!lastItem.IsTitleSelected) lastItem.IsCommentSelected = true;
                }
            }
        }

        /// <summary>
        /// Clears all four highlight and edit flags on every queued item. IsSelected and items that
        /// are only on the clipboard are not touched.
        /// </summary>
        public static void ResetHighlightSelections()
        {
            foreach (var qItem in QueueItems)
            {
                qItem.IsTitleEditing = qItem.IsTitleSelected = false;
                qItem.IsCommentEditing = qItem.IsCommentSelected = false;
            }
        }

        /// <summary>
        /// Moves editing one row up, opening the previous row's comment. On the first row, or for
        /// an item not in QueueItems where IndexOf gives -1, it opens that item's own title
        /// instead.
        /// </summary>
        public static void SelectPreviousItemForEditing()
        {
            // Works from the last entry of SelectedItems, not the anchor field.
            QueueItem qItem = SelectedItems.LastOrDefault();
            if (qItem != null)
            {
                QueueItem lastQItem = qItem;
                int qIdx = QueueItems.IndexOf(lastQItem);
                if ((qIdx - 1) >= 0)
                {
                    lastQItem = QueueItems[(qIdx - 1)];
                    SelectItem(lastQItem);
                    if (lastQItem.IsSelected)
                    {
                        lastQItem.IsCommentSelected = lastQItem.IsCommentEditing = true;
                    }
                }
                else
                {
                    lastQItem.IsTitleEditing = lastQItem.IsTitleSelected = true;
                }
            }
        }

        /// <summary>
        /// Moves editing one row down, opening the next row's title. On the last row it opens the
        /// item's own comment. An item missing from QueueItems gives index -1, so the first row is
        /// chosen when the queue is not empty.
        /// </summary>
        public static void SelectNextItemForEditing()
        {
            QueueItem qItem = SelectedItems.LastOrDefault();
            if (qItem != null)
            {
                QueueItem lastQItem = qItem;
                int qIdx = QueueItems.IndexOf(lastQItem);
                if (QueueItems.Count > (qIdx + 1))
                {
                    lastQItem = QueueItems[qIdx + 1];
                    SelectItem(lastQItem);
                    if (lastQItem.IsSelected)
                    {
                        lastQItem.IsTitleSelected = true;
                        lastQItem.IsTitleEditing = true;
                    }
                }
                else
                {
                    lastQItem.IsCommentEditing = lastQItem.IsCommentSelected = true;
                }
            }
        }

        /// <summary>
        /// Turns a highlighted cell into an editing cell, with the title taking priority when both
        /// are highlighted. A cell already being edited is left as it is.
        /// </summary>
        public static void EditTextOnItem(QueueItem item)
        {
            if (item.IsTitleSelected && !item.IsTitleEditing)
            {
                ResetHighlightSelections();
                item.IsTitleSelected = item.IsTitleEditing = true;
            }
            else if (item.IsCommentSelected && !item.IsCommentEditing)
            {
                ResetHighlightSelections();
                item.IsCommentSelected = item.IsCommentEditing = true;
            }
        }

        /// <summary>
        /// Items that are publishing keep their old title. Only selected items are considered.
        /// </summary>
        public static void SetTitle(string value)
        {
            foreach (QueueItem item in SelectedItems)
            {
                if (!item.IsPublishing) item.Title = value;
            }
        }

        public static void SetComment(string value)
        {
            foreach (QueueItem item in SelectedItems)
            {
                if (!item.IsPublishing) item.Comment = value;
            }
        }

        /// <summary>
        /// Copies the IsSelected value of the matching account ID onto every selected item in queue
        /// order. The ToList calls snapshot both collections so changes made while the flags are
        /// set cannot break the loops.
        /// </summary>
        public static void SetDestinations(AccountInfo accountInfo)
        {
            if (IgnoreDestinationChanges) return;

            IgnoreDestinationChanges = true;

            foreach (var qItem in QueueItems.Where(qItem => qItem.IsSelected).ToList())
            {
                foreach (var acctInfo in qItem.Accounts.ToList())
                {
                    if (acctInfo.ID == accountInfo.ID)
                    {
                        acctInfo.IsSelected = accountInfo.IsSelected;
                    }
                }
            }

            IgnoreDestinationChanges = false;
        }

        #region Clipboard Operations

        /// <summary>
        /// Holds detached copies, never the queued items themselves. Every paste copies from here
        /// again, so one clipboard can be pasted many times.
        /// </summary>
        static List<QueueItem> _ClipboardItems = new List<QueueItem>();

        /// <summary>
        /// True after a cut. A paste then empties the clipboard, so cut items can be pasted only
        /// once.
        /// </summary>
        static bool IsClipboardCutItems;

        public static void ClearClipboard()
        {
            _ClipboardItems.Clear();
            ClipboardItems = new ReadOnlyCollection<QueueItem>(new List<QueueItem>());
        }

        /// <summary>
        /// Moves the selection to the clipboard. Each item is copied by a serialize and reload
        /// round trip, and the original leaves the queue only when its copy loads. An item whose
        /// copy fails stays in the queue.
        /// </summary>
        public static void CutSelections()
        {
            ClearClipboard();
            IsClipboardCutItems = true;

            List<QueueItem> clipboardItems = new List<QueueItem>();
            foreach (var qItem in SelectedItems)
            {
                QueueItem tmpItem = null;
                if (QueueItem.TryLoad(qItem.Serialize(), out tmpItem))
                {
                    QueueItems.Remove(qItem);
                    // The ID is drawn but not registered. Each paste assigns another new ID
                    // anyway.
                    tmpItem.ID = GenerateUniqueID();
                    clipboardItems.Add(tmpItem);
                }
            }
            // Removing originals from QueueItems during the loop is allowed because the loop
            // enumerates SelectedItems.
            ClearSelections();

            _ClipboardItems.AddRange(clipboardItems);
            ClipboardItems = new ReadOnlyCollection<QueueItem>(_ClipboardItems);

            PublishingServices.Save();
        }

        /// <summary>
        /// Same copy process as CutSelections, but the queue is unchanged and nothing is saved.
        /// </summary>
        public static void CopySelections()
        {
            ClearClipboard();
            IsClipboardCutItems = false;

            List<QueueItem> clipboardItems = new List<QueueItem>();
            foreach (var qItem in SelectedItems)
            {
                QueueItem tmpItem = null;
                if (QueueItem.TryLoad(qItem.Serialize(), out tmpItem))
                {
                    tmpItem.ID = GenerateUniqueID();
                    clipboardItems.Add(tmpItem);
                }
            }

            _ClipboardItems.AddRange(clipboardItems);
            ClipboardItems = new ReadOnlyCollection<QueueItem>(_ClipboardItems);
        }

        /// <summary>
        /// Selects every row while keeping the previous anchor. Because the highlight reset runs on
        /// each pass, only the last row keeps its comment highlight; with rows A, B and C only C
        /// has it.
        /// </summary>
        public static void SelectAll() // Ctrl + A
        {
            if (GetProcessingState()) return;

            QueueItem lastSelectedItem = LastSelectedItem;

            ClearSelections();
            
            foreach (QueueItem item in QueueItems)
            {
                ResetHighlightSelections();
                SelectedItems.Add(item);
                item.IsSelected = true;
                item.IsCommentSelected = true;
            }

            LastSelectedItem = lastSelectedItem;
        }
        
        /// <summary>
        /// Inserts fresh copies of the clipboard above the given item. A null item or one not in
        /// the queue pastes nothing, but the save still runs.
        /// </summary>
        public static void PasteSelectionsAbove(QueueItem item)
        {
            ResetHighlightSelections();

            int itemIdx = QueueItems.IndexOf(item);
            if (item != null && itemIdx != -1)
            {
                ClearSelections();

                List<QueueItem> clipboardItems = new List<QueueItem>();
                foreach (var queueItem in _ClipboardItems)
                {
                    QueueItem tmpItem = null;
                    if (QueueItem.TryLoad(queueItem.Serialize(), out tmpItem))
                    {
                        Guid id = GenerateUniqueID();
                        // Registers the new ID in UniqueIdentifiers, so later calls to
                        // GenerateUniqueID avoid it.
                        TryAddID(ref id);
                        tmpItem.ID = id;
                        clipboardItems.Add(tmpItem);
                    }
                }

                // Copies are inserted at the same index in reverse, so they land in clipboard
                // order. For clipboard A,B,C and target index 4, inserting C, B, then A at 4 gives
                // A,B,C at 4 to 6, and the target moves to 7. The selection ends as C,B,A with A
                // as the anchor, and only A keeps its title highlight.
                for (int idx = clipboardItems.Count - 1; idx >= 0; idx--)
                {
                    ResetHighlightSelections();
                    QueueItem qItem = clipboardItems[idx];
                    SelectedItems.Add(qItem);
                    qItem.IsSelected = true;
                    LastSelectedItem = qItem;
                    qItem.IsTitleSelected = true;
                    QueueItems.Insert(itemIdx, qItem);
                }

                if (IsClipboardCutItems)
                {
                    ClearClipboard();
                }
            }
            PublishingServices.Save();
        }

        /// <summary>
        /// Inserts fresh copies of the clipboard below the given item. A non-null item missing from
        /// QueueItems gives index 0, so the paste then goes to the top.
        /// </summary>
        public static void PasteSelectionsBelow(QueueItem item)
        {
            ResetHighlightSelections();

            int itemIdx = QueueItems.IndexOf(item) + 1;
            if (item != null && itemIdx != -1)
            {
                ClearSelections();

                List<QueueItem> clipboardItems = new List<QueueItem>();
                foreach (var queueItem in _ClipboardItems)
                {
                    QueueItem tmpItem = null;
                    if (QueueItem.TryLoad(queueItem.Serialize(), out tmpItem))
                    {
                        Guid id = GenerateUniqueID();
                        TryAddID(ref id);
                        tmpItem.ID = id;
                        clipboardItems.Add(tmpItem);
                    }
                }
                // Reversed so that repeated inserts at one index leave the copies in clipboard
                // order below the item. For A,B,C this inserts C, then B, then A.
                clipboardItems.Reverse();
                
                for (int idx = 0; idx < clipboardItems.Count; idx++)
                {
                    ResetHighlightSelections();
                    QueueItem qItem = clipboardItems[idx];
                    SelectedItems.Add(qItem);
                    qItem.IsSelected = true;
                    LastSelectedItem = qItem;
                    qItem.IsTitleSelected = true;
                    // When the target is the last row the index equals Count, so the first copy is
                    // appended and later copies are inserted in front of it.
                    if (QueueItems.Count > itemIdx) QueueItems.Insert(itemIdx, qItem);
                    else QueueItems.Add(qItem);
                }

                if (IsClipboardCutItems)
                {
                    ClearClipboard();
                }
            }
            PublishingServices.Save();
        }
        
        /// <summary>
        /// Appends fresh copies at the end in clipboard order. They are added to the existing
        /// selection rather than replacing it, their IDs are not registered, and the last copy
        /// becomes the anchor and keeps its title highlight.
        /// </summary>
        public static void AddCopiedItems()
        {
            List<QueueItem> clipboardItems = new List<QueueItem>();
            foreach (var queueItem in _ClipboardItems)
            {
                QueueItem tmpItem = null;
                if (QueueItem.TryLoad(queueItem.Serialize(), out tmpItem))
                {
                    tmpItem.ID = GenerateUniqueID();
                    clipboardItems.Add(tmpItem);
                }
            }

            for (int idx = 0; idx < clipboardItems.Count; idx++)
            {
                ResetHighlightSelections();
                QueueItem qItem = clipboardItems[idx];
                SelectedItems.Add(qItem);
                qItem.IsSelected = true;
                LastSelectedItem = qItem;
                qItem.IsTitleSelected = true;
                QueueItems.Add(qItem);
            }

            if (IsClipboardCutItems)
            {
                ClearClipboard();
            }
            PublishingServices.Save();
        }

        #endregion

        /// <summary>
        /// Gets the first selected item based on index
        /// </summary>
        public static QueueItem GetFirstSelectedItemByIndex()
        {
            if (SelectedItems.Count == 0) return null;

            // Starts at Count, above any valid index, and the loop stops early once row 0 is
            // found.
            int index = QueueItems.Count;
            foreach (QueueItem item in SelectedItems)
            {
                int idx = QueueItems.IndexOf(item);
                if (idx < index) index = idx;
                if (idx == 0) break;
            }

            return QueueItems[index];
        }
        
        #region GenerateUniqueID

        /// <summary>
        /// Draws GUIDs until one is not in the registry. The returned ID is not added; TryAddID
        /// does that.
        /// </summary>
        public static Guid GenerateUniqueID()
        {
            Guid id = Guid.NewGuid();
            while(UniqueIdentifiers.Contains(id)) id =  Guid.NewGuid();
            return id;
        }

        public static void RemoveUID(Guid value)
        {
            UniqueIdentifiers.Remove(value);
        }

        /// <summary>
        /// Adds the value only if absent, so registering twice keeps one entry. The ref argument is
        /// not reassigned.
        /// </summary>
        public static void TryAddID(ref Guid value)
        {
            if (!UniqueIdentifiers.Contains(value))
            {
                UniqueIdentifiers.Add(value);
            }
        }
        #endregion
        
        #region Serialization Methods

        /// <summary>
        /// Accepts only an element named QueueItems, compared case-insensitively. A flag attribute
        /// that is absent leaves the current flag value in place.
        /// </summary>
        public static void Load(XElement element)
        {
            if (element == null || element.Name.LocalName.ToLower() != "queueitems") return;

            if (element.HasAttribute("autoclips"))
                AutoUploadClips = element.GetValueFromAttribute<bool>("autoclips");

            if (element.HasAttribute("autostills"))
                AutoUploadStills = element.GetValueFromAttribute<bool>("autostills");

            // The queue is cleared before loading, subject to the same processing check and
            // dispatcher rules as Clear.
            Clear();

            IEnumerable<XElement> queueList = element.Elements("queue_item");
            if (queueList != null && queueList.Count() > 0)
            {
                foreach (XElement itemElement in queueList)
                {
                    QueueItem item = null;
                    // Children that fail to load are skipped, and the rest are appended in
                    // document order.
                    if (QueueItem.TryLoad(itemElement, out item))
                    {
                        QueueItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to find a single QueueItem with a matching UID
        /// </summary>
        public static QueueItem Find(Guid id)
        {
            // Returns the first item with the ID, or null if none matches.
            return QueueItems.Where(qItem => qItem.ID == id).FirstOrDefault();
        }

        /// <summary>
        /// The clips flag is written only when it is true. The stills flag is always written, so a
        /// saved false for stills restores as false even though its default is true.
        /// </summary>
        public static XElement Serialize()
        {
            // The root name matches the case-insensitive check in Load, so a saved element can be
            // read back.
            XElement element = new XElement("QueueItems");

            if (AutoUploadClips)
                element.Add(new XAttribute("autoclips", AutoUploadClips));

            if(AutoUploadStills)
                element.Add(new XAttribute("autostills", AutoUploadStills));
            else
                element.Add(new XAttribute("autostills", false));

            foreach (QueueItem item in QueueItems)
            {
                element.Add(item.Serialize());
            }
            return element;
        }

        #endregion

        /// <summary>
        /// Removes any completed items from the queue
        /// </summary>
        public static void RemoveCompletedItems()
        {
            // Walks backwards so that RemoveAt does not shift rows that are still to be checked.
            // Failed items stay in the queue with their progress reset to 0. Complete items leave
            // the selection and then the queue.
            Action action = () =>
            {
                for (int i = QueueItems.Count - 1; i >= 0; i--)
                {
                    if (QueueItems[i].State == ProcessingState.Failed)
                    {
                        QueueItems[i].Progress = 0;
                    }

                    if (QueueItems[i].State == ProcessingState.Complete)
                    {
                        if (SelectedItems.Contains(QueueItems[i])) RemoveSelection(QueueItems[i]);
                        QueueItems.RemoveAt(i);
                    }
                }
            };

            if (gDispatcher.CheckAccess())
            {
                action.Invoke();
                return;
            }
            // Invoke is synchronous, unlike the BeginInvoke in Clear, so callers such as
            // QueueSelections save only after the removal has run.
            gDispatcher.Invoke(action);
        }

        /// <summary>
        /// Returns the same XML as Serialize() as text, formatted according to the given
        /// SaveOptions.
        /// </summary>
        public static string Serialize(SaveOptions options)
        {
            return Serialize().ToString(options);
        }

        #endregion

        #region Get Processing State
        
        /// <summary>
        /// Sets the state of processing on the collection
        /// </summary>
        public static void SetProcessingState(bool value)
        {
            lock (SyncObject)
            {
                _ProcessingState = value;
            }
        }

        /// <summary>
        /// Retrieves the state of processing on the collection
        /// </summary>
        public static bool GetProcessingState()
        {
            bool value = false;
            lock (SyncObject)
            {
                value = _ProcessingState;
            }
            return value;
        }
        #endregion

        /// <summary>
        /// Clears keyboard focus while the focused element is briefly made unfocusable, then makes
        /// it focusable again. The item argument is not used.
        /// </summary>
        private static void ForceFocus(QueueItem item)
        {
            IInputElement iInput = Keyboard.FocusedElement;
            if(iInput != null) iInput.Focusable = false;

            Keyboard.ClearFocus();
            
            if (iInput != null) iInput.Focusable = true;
        }
    }
}
