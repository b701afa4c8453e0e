using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Framework.Publishing;
using Framework.Publishing.Descriptors;

namespace Components.UI.Publishing.Data
{ 
    /// <summary>
    /// Reorders QueueItems for drag and drop of queue items. A drag carries a List&lt;QueueItem&gt;
    /// under the "QueueList" format, and every drop method checks for that same key.
    /// </summary>
    public static class QueueReorderManager
    {
        public static void ResetDragIndicators()
        {
            // Iterates a snapshot of QueueItems, not the live collection.
            foreach (var item in new List<QueueItem>(QueueManager.QueueItems))
                item.IsTopbarVisible = item.IsBottombarVisible = false;
        }

        public static void DoDragDrop(QueueItemControl control, IDataObject data)
        {
            // Clear any drag indicator flags
            ResetDragIndicators();

            List<QueueItem> queueList = null;

            // Drops without a "QueueList" payload leave the queue and selection untouched, apart
            // from the cleared indicators.
            if (data.GetDataPresent("QueueList"))
            {
                QueueItem targetItem = null;

                // Convert our dragged object into a queue item
                queueList = (List<QueueItem>)data.GetData("QueueList");

                // Deselect all queue items, and forcefully select
                // the dropped item(s).
                QueueManager.ResetHighlightSelections();
                QueueManager.ResetLastSelectedItem();
                QueueManager.ClearSelections();

                // When the drop target carries no QueueItem, nothing moves, but the dragged items
                // are still force-selected below.
                if (control.DataContext != null && control.DataContext is QueueItem)
                {
                    // Get our target queue item
                    targetItem = control.DataContext as QueueItem;

                    // The top bar flag set during the drag over decides the side: top bar means
                    // above the target, anything else means below.
                    if (targetItem.IsTopbarVisible)
                        AddCollectionAboveItem(targetItem, queueList);
                    else
                        AddCollectionBelowItem(targetItem, queueList);
                }

                QueueManager.ForceSelectedItems(queueList);
                // The Add methods reverse queueList in place, so after a move Last() is the first
                // item of the original selection. An empty list throws here.
                queueList.Last().IsCommentSelected = true;
                PublishBinWindow.TriggerScrollViewerScrollChange(queueList.Last());
            }
        }

        public static void DoDragDrop(QueueItem item, IDataObject data)
        {
            // Clear any drag indicator flags
            ResetDragIndicators();

            List<QueueItem> queueList = null;

            if (data.GetDataPresent("QueueList"))
            {
                // Convert our dragged object into a queue item
                queueList = (List<QueueItem>)data.GetData("QueueList");

                // Deselect all queue items, and forcefully select
                // the dropped item(s).
                if (item != null)
                {
                    QueueManager.ResetHighlightSelections();
                    QueueManager.ResetLastSelectedItem();
                    QueueManager.ClearSelections();

                    if (item != null)
                    {
                        if (item.IsTopbarVisible)
                            AddCollectionAboveItem(item, queueList);
                        else
                            AddCollectionBelowItem(item, queueList);
                    }

                    QueueManager.ForceSelectedItems(queueList);
                    queueList.Last().IsCommentSelected = true;
                    PublishBinWindow.TriggerScrollViewerScrollChange(queueList.Last());
                }
            }
        }

        public static bool IsQueueItemData(IDataObject data)
        {
            // A null data object counts as not ours.
            if (data == null) return false;

            return data.GetDataPresent("QueueList");
        }

        public static void ConfigureDrag(QueueItemControl control)
        {
            if (QueueManager.SelectedItems.Count > 0)
            {
                // Copies the selection so that later selection changes don't alter the payload.
                // WPF's DoDragDrop blocks until the drop finishes.
                var list = new List<QueueItem>(QueueManager.SelectedItems);
                var data = new DataObject("QueueList", list);
                System.Windows.DragDrop.DoDragDrop(control, data, DragDropEffects.All);
            }
        }

        /// <summary>
        /// Move removes first, then inserts. When the dragged item sat before the target, the
        /// target shifts down one slot. With A B C D, dragging A above C gives Move(0,1), which
        /// yields B A C D.
        /// </summary>
        static void AddCollectionAboveItem(QueueItem item, List<QueueItem> collection)
        {
            // Each item lands directly above the target, so handling the last one first keeps the
            // dragged items in their original order. This mutates the caller's list.
            collection.Reverse(); // Iterate the item list in reverse to maintain the origin collection order

            foreach (var draggedItem in collection)
            {
                int fromIndex = QueueManager.QueueItems.IndexOf(draggedItem);
                // Just above the item: its index once the dragged item is taken out.
                int index = QueueManager.QueueItems.IndexOf(item);
                QueueManager.QueueItems.Move(fromIndex, fromIndex < index ? index - 1 : index);
            }

            PublishingServices.Save();
        }

        /// <summary>
        /// When the dragged item sat at or before the target, the target shifts down one slot, so
        /// its old index is the slot just below it. With A B C D, dragging A below C gives
        /// Move(0,2), which yields B C A D. From after the target, D below A gives Move(3,1), which
        /// yields A D B C.
        /// </summary>
        static void AddCollectionBelowItem(QueueItem item, List<QueueItem> collection)
        {
            collection.Reverse(); // Iterate the item list in reverse to maintain the origin collection order

            foreach (var draggedItem in collection)
            {
                int fromIndex = QueueManager.QueueItems.IndexOf(draggedItem);
                // Just below the item, wherever the dragged item came from.
                int index = QueueManager.QueueItems.IndexOf(item);
                QueueManager.QueueItems.Move(fromIndex, fromIndex <= index ? index : index + 1);
            }

            PublishingServices.Save();
        }
    }
}
