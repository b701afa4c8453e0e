/*
 * A DataGrid subclass that raises DataEditComplete after each executed commit-edit command, once
 * the base commit has finished. It also filters keys before the base grid sees them: Backspace is
 * always swallowed, and Escape is passed on only while the items view is editing the current
 * cell's item.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Components.UI.Macros
{
    public class FixedDataGrid : DataGrid
    {
        public event EventHandler DataEditComplete;

        protected override void OnExecutedCommitEdit(ExecutedRoutedEventArgs e)
        {
            // The base commit runs first, so DataEditComplete subscribers see the committed data.
            base.OnExecutedCommitEdit(e);

            if (DataEditComplete != null)
            {
                DataEditComplete(this, EventArgs.Empty);
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Back:
                    e.Handled = true;
                    break;
            }

            if (e.Key == Key.Escape && Items != null)
            {
                // Items is an ItemCollection, which implements IEditableCollectionView, so this
                // assignment needs no cast.
                IEditableCollectionView cView = Items;
                if (cView != null)
                {
                    // For example, pressing Escape while no row is being edited, or while a
                    // different row is being edited than the current cell's, is swallowed here;
                    // only Escape during an edit of the current row reaches the base grid.
                    if (!(cView.IsEditingItem && cView.CurrentEditItem == CurrentCell.Item))
                    {
                        e.Handled = true;
                    }
                }
            }

            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }
    }
}
