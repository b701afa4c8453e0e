using System;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// Extension methods on the TreeView to expand all items and to select an item.
    /// </summary>
    public static class TreeViewHelper
    {
        /// <summary>
        /// Allows for the TreeView to expand all of the items.
        /// </summary>
        /// <param name="treeView">The treeView on which you want to perform the operation</param>
        public static void ExpandAll(this TreeView treeView)
        {
            ExpandSubContainers(treeView);
        }

        /// <summary>
        /// Recursive helper for the extension method ExpandAll().
        /// </summary>
        /// <param name="parentContainer">A container which may or may not have subcontainers</param>
        private static void ExpandSubContainers(ItemsControl parentContainer)
        {
            foreach (object item in parentContainer.Items)
            {
                // Items whose container has not been generated yet give null and are skipped.
                TreeViewItem currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (currentContainer != null && currentContainer.Items.Count > 0)
                {
                    // Expanding is what makes the child containers get generated.
                    currentContainer.IsExpanded = true;

                    //If this container has never been visualized, expand after its containers are generated.
                    if (currentContainer.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        // The handler removes itself once generation completes, so it runs only
                        // once. ExpandAll returns before these deferred levels are expanded.
                        EventHandler eh = null;
                        eh = (a, b) =>
                        {
                            if (currentContainer.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                ExpandSubContainers(currentContainer);
                                currentContainer.ItemContainerGenerator.StatusChanged -= eh;
                            }
                        };
                        currentContainer.ItemContainerGenerator.StatusChanged += eh;
                    }
                    else
                    {
                        ExpandSubContainers(currentContainer);
                    }
                }
            }
        }

        /// <summary>
        /// This extension method allows us to select an item in the TreeView directly via code, expanding
        /// the containers on the way to it so that it becomes visible.
        /// </summary>
        /// <param name="treeView">The TreeView on which the new method SelectItem() should operate.</param>
        /// <param name="item">The item to select and expand (to show) in the TreeView.</param>
        public static void SelectItem(this TreeView treeView, object item)
        {
            ExpandAndSelectItem(treeView, item);
        }

        /// <summary>
        /// Recursive helper for the extension method SelectItem(). Taking in a parent container, it can search
        /// recursively for a specific item and then select and bring it into view.
        /// Containers that were searched without finding the item get their original IsExpanded state back.
        /// </summary>
        /// <param name="parentContainer">A container which may or may not be a parent of another container.</param>
        /// <param name="itemToSelect">The item to search for and select in the TreeView.</param>
        /// <returns>True if the searched and found item in parentContainer was selected and expanded, else false.</returns>
        private static bool ExpandAndSelectItem(ItemsControl parentContainer, object itemToSelect)
        {
            //Find the selection without expanding anything.
            foreach (object item in parentContainer.Items)
            {
                // The first pass looks only at direct children, so a match at this level is
                // selected without expanding any sibling.
                TreeViewItem currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                // Items are compared as object references, so equal but distinct instances or
                // boxed values never match.
                if (item == itemToSelect && currentContainer != null)
                {
                    currentContainer.IsSelected = true;
                    currentContainer.BringIntoView();
                    currentContainer.Focus();
                    return true; //True indicates this matches the item which we want to select.
                }
            }

            //If the above test fails, go into recursive mode.
            foreach (object item in parentContainer.Items)
            {
                TreeViewItem currentContainer = parentContainer.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (currentContainer != null && currentContainer.Items.Count > 0)
                {
                    // Kept so a branch searched in vain gets its earlier state back.
                    bool expandedBeforeWeSearchedTheseItems = currentContainer.IsExpanded;
                    currentContainer.IsExpanded = true;
                    //If the sub-containers have not been generated yet, search once they are.
                    if (currentContainer.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        // This branch is searched later, when its containers exist. The loop
                        // meanwhile treats it as not found and goes on to the siblings.
                        EventHandler eh = null;
                        eh = (a, b) =>
                        {
                            if (currentContainer.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                            {
                                if (!ExpandAndSelectItem(currentContainer, itemToSelect))
                                {
                                    // When the deferred search fails, the branch is collapsed
                                    // rather than restored to its earlier state.
                                    currentContainer.IsExpanded = false;
                                }
                                currentContainer.ItemContainerGenerator.StatusChanged -= eh;
                            }
                        };
                        currentContainer.ItemContainerGenerator.StatusChanged += eh;
                    }
                    else if (!ExpandAndSelectItem(currentContainer, itemToSelect))
                    {
                        currentContainer.IsExpanded = expandedBeforeWeSearchedTheseItems;
                    }
                    else
                    {
                        return true; //If we get a True back then we know we found and selected the item.
                    }
                }
            }

            // False here means not found now. A deferred search started above may still select the
            // item later.
            return false;// A normal False means it wasn't found.
        }
    }
}
