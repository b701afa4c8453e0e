/*
 * Edits a macro, a list of ShortcutEntry steps held by MacroEditorController, in a WPF DataGrid
 * backed by a DataTable whose rows hold a relative delay, a shortcut key, a value and key/value
 * argument pairs. GetDataRowFromItem turns an entry into a row, and UpdateCommandsFromData
 * rebuilds Controller.Commands from all rows, converting between each entry's absolute TimeCode
 * and the per-row delay. Grid edits push a string snapshot of the table onto an undo stack. The
 * itemsSerializing flag marks stretches where the editor itself rewrites rows or commands, so its
 * own collection-changed handler stays out. Apply copies the edited steps into
 * Controller.Reference and saves; Cancel restores Reference from OriginalCommands and hides the
 * window; OK applies with the originals updated and then runs Cancel.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Macros.Editor;
using Components.UI.Macros.InputBuilding;
using Framework.UI;
using Macros;
using Microsoft.Win32;
using Newtonsoft.Json;
using Onyx.UI.Languages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using WIN32API;
using Onyx.UI.Controls;
using Components.UI.Shortcuts;

namespace Components.UI.Macros
{
    /// <summary>
    /// Interaction logic for MacroEditor.xaml
    /// </summary>
    public partial class MacroEditor : Window
    {
        #region Fields (15)

        /// <summary>
        /// Set while the editor itself rewrites rows or Controller.Commands. While it is set,
        /// OnCommandsCollectionChanged ignores events and Undo and Redo refuse to start.
        /// </summary>
        private bool itemsSerializing = false;
        /// <summary>
        /// Set only by OK, so the next apply also rebuilds OriginalCommands; the apply clears it
        /// again at its end.
        /// </summary>
        private bool UpdateOriginals;
        /// <summary>
        /// Each snapshot is the whole table as rows of cell strings in column order. Undo treats
        /// the top of undoStack as the current state and restores the entry below it.
        /// </summary>
        private Stack<List<List<string>>> undoStack = new Stack<List<List<string>>>();
        private Stack<List<List<string>>> redoStack = new Stack<List<List<string>>>();
        /// <summary>
        /// Row item whose cell edit has just ended; OnDataGridTargetUpdated clears it and pushes
        /// the matching undo snapshot.
        /// </summary>
        private object currentEditCell;
        /// <summary>
        /// Backing table of the grid, created in CreateDataTable; its DefaultView is the grid's
        /// ItemsSource.
        /// </summary>
        private DataTable ItemSource;
        /// <summary>
        /// Also the window's DataContext; it stays null in design mode, where no handlers are
        /// attached.
        /// </summary>
        private MacroEditorController Controller;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Creates its own controller when none is supplied.
        /// </summary>
        public MacroEditor() : this(new MacroEditorController())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MacroEditor"/> class.
        /// </summary>
        /// <param name="controller">The macroeditor controller</param>
        public MacroEditor(MacroEditorController controller)
        {
            // In the designer no controller is stored and no Loaded handler is attached, so none
            // of the OnLoaded wiring runs there; InitializeComponent runs in both cases.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Loaded += OnLoaded;
                this.Controller = controller;
                this.DataContext = controller;
            }
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (56)

        private void CreateDataTable()
        {
            // Returns once the grid has a source, so the table, its rows and the RowEditEnding
            // subscription are set up a single time.
            if (MacroDataGrid.ItemsSource != null)
            {
                return;
            }
            // Nine key/value column pairs follow the three fixed columns, giving 3 + 2 × 9 = 21
            // columns. The converters work from ItemArray.Length rather than from this constant.
            int maximumArgs = 9;
            ItemSource = new DataTable();
            ItemSource.DefaultView.AllowEdit = true;
            ItemSource.DefaultView.AllowNew = true;
            ItemSource.DefaultView.AllowDelete = true;

            // This column order is the layout both converters rely on: index 0 is the delay, 1 the
            // key, 2 the value, then argument keys and values alternate. Columns added by name
            // alone hold strings, which is why SaveUndo keeps only string values.
            ItemSource.Columns.Add("Delay (Frames)");
            ItemSource.Columns.Add("Shortcut");
            ItemSource.Columns.Add("Value");

            for (int collectionIndex = 0; collectionIndex < maximumArgs; collectionIndex++)
            {
                ItemSource.Columns.Add(string.Format("Key {0}", collectionIndex));
                ItemSource.Columns.Add(string.Format("Value {0}", collectionIndex));
            }

            // Rows are filled before the view is bound, so the grid first shows the controller's
            // commands with an undo baseline already saved.
            ResetDataGrid();

            MacroDataGrid.ItemsSource = ItemSource.DefaultView;
            MacroDataGrid.RowEditEnding += OnDataGridRowEditEnding;
        }

        private void SaveUndo()
        {
            // A new snapshot starts a new branch of history, so any redo steps from before it are
            // dropped.
            redoStack = new Stack<List<List<string>>>();

            List<List<string>> itemsToUndo = new List<List<string>>();

            foreach (DataRow dataRow in ItemSource.Rows)
            {
                List<string> currentRow = new List<string>();
                foreach (object itemArg in dataRow.ItemArray)
                {
                    // Null, DBNull and non-string cells are stored as empty strings, so a restored
                    // snapshot writes blanks as empty text rather than DBNull.
                    if (itemArg == null || itemArg.GetType() == typeof(DBNull))
                    {
                        currentRow.Add(string.Empty);
                    }
                    else if (itemArg.GetType() == typeof(string))
                    {
                        string itemStr = itemArg as string;
                        if (string.IsNullOrEmpty(itemStr))
                        {
                            currentRow.Add(string.Empty);
                        }
                        else
                        {
                            currentRow.Add(itemStr);
                        }
                    }
                    else
                    {
                        currentRow.Add(string.Empty);
                    }
                }
                itemsToUndo.Add(currentRow);
            }

            undoStack.Push(itemsToUndo);
        }

        /// <summary>
        /// Does nothing while another rewrite is running or when only the baseline snapshot is
        /// left. Example: undo stack [A, B, C] with C current; C moves to the redo stack and B is
        /// written into the grid, leaving [A, B].
        /// </summary>
        private void Undo()
        {
            if (itemsSerializing || undoStack.Count < 2)
            {
                return;
            }
            itemsSerializing = true;
            redoStack.Push(undoStack.Pop());
            UpdateGridFromList(undoStack.Peek());
            CompleteOperation();
        }

        /// <summary>
        /// Continuing the Undo example, Redo pops C, writes it back into the grid and pushes it
        /// onto the undo stack, giving [A, B, C] again.
        /// </summary>
        private void Redo()
        {
            if (itemsSerializing || redoStack.Count < 1)
            {
                return;
            }
            itemsSerializing = true;
            List<List<string>> redoContents = redoStack.Pop();
            UpdateGridFromList(redoContents);
            undoStack.Push(redoContents);
            CompleteOperation();
        }

        /// <summary>
        /// Makes the row count equal the snapshot's by appending rows or trimming them from the
        /// end, then overwrites every cell in place, row by row.
        /// </summary>
        private void UpdateGridFromList(List<List<string>> currentList)
        {
            while (ItemSource.Rows.Count < currentList.Count)
            {
                ItemSource.Rows.Add(new object[] { ItemSource.NewRow(), 1 });
            }
            while (ItemSource.Rows.Count > currentList.Count)
            {
                ItemSource.Rows.RemoveAt(ItemSource.Rows.Count - 1);
            }
            for (int rowIndex = 0; rowIndex < currentList.Count; rowIndex++)
            {
                List<string> rowValues = currentList[rowIndex];
                DataRow dataRow = ItemSource.Rows[rowIndex];
                // A snapshot row whose width differs from the table's stops the restore part way
                // and clears itemsSerializing; rows already written keep their restored values.
                if (dataRow.ItemArray.Length != rowValues.Count)
                {

                    if (ItemSource.Rows.Count == 0)
                    {
                        ItemSource.Rows.InsertAt(ItemSource.NewRow(), 1);
                    }
                    itemsSerializing = false;
                    return;
                }
                for (int columnIndex = 0; columnIndex < dataRow.ItemArray.Length; columnIndex++)
                {
                    dataRow[columnIndex] = rowValues[columnIndex];
                }
            }

            // A table left empty gets one blank row. InsertAt with a position past the end
            // appends, so that row lands at index 0.
            if (ItemSource.Rows.Count == 0)
            {
                ItemSource.Rows.InsertAt(ItemSource.NewRow(), 1);
            }
        }

        /// <summary>
        /// Ends an undo or redo by marking the editor dirty and rebuilding Controller.Commands from
        /// the restored rows. UpdateCommandsFromData holds its own itemsSerializing guard while it
        /// does so.
        /// </summary>
        private void CompleteOperation()
        {
            itemsSerializing = false;
            Controller.IsApplyEnabled = true;
            UpdateCommandsFromData();
        }

        /// <summary>
        /// Discards both history stacks and rebuilds the table from Controller.Commands. It then
        /// saves that state as the first snapshot, the baseline that Undo never pops.
        /// </summary>
        private void ResetDataGrid()
        {
            itemsSerializing = true;
            undoStack = new Stack<List<List<string>>>();
            redoStack = new Stack<List<List<string>>>();
            double lastTime = 0;
            ItemSource.Rows.Clear();
            // Copying stops at the first command with an empty key, so later commands are not
            // shown. lastTime tracks the previous command's absolute time, so each row gets the
            // gap: times 10 and 25 give delays 10 and 15.
            foreach (ShortcutEntry command in Controller.Commands)
            {
                if (string.IsNullOrEmpty(command.Key))
                {
                    break;
                }
                DataRow dataRow = GetDataRowFromItem(command, lastTime);
                ItemSource.Rows.Add(dataRow);
                lastTime = Math.Abs(command.TimeCode);
            }

            // A blank row is added so that an empty macro still shows one editable row.
            if (ItemSource.Rows.Count == 0)
            {
                ItemSource.Rows.Add(ItemSource.NewRow());
            }
            itemsSerializing = false;
            SaveUndo();
        }

        /// <summary>
        /// Returns the largest TimeCode among the commands, scanning from the end. Because it
        /// starts from 0, an empty list, or one whose times are all negative, gives 0.
        /// </summary>
        private double GetTotalTime()
        {
            double totalTime = 0;
            int commandIndex;
            ShortcutEntry command;

            for (commandIndex = Controller.Commands.Count - 1; commandIndex >= 0; commandIndex--)
            {
                command = Controller.Commands[commandIndex];
                if (command.TimeCode > totalTime)
                {
                    totalTime = command.TimeCode;
                }
            }

            return totalTime;

        }

        private void UpdateCommandsFromData()
        {
            // Clears Controller.Commands and rebuilds it from every table row. itemsSerializing is
            // held so that OnCommandsCollectionChanged ignores the Clear and Add events raised
            // here.
            this.itemsSerializing = true;
            Controller.Commands.Clear();
            double dataGridLastTime = 0.0;
            int itemSourceIndex;
            for (itemSourceIndex = 0; itemSourceIndex < ItemSource.Rows.Count; ++itemSourceIndex)
            {
                double time = 0.0;
                int itemArgIndex = 0;
                var dataRow = ItemSource.Rows[itemSourceIndex];
                var dataRowItems = dataRow.ItemArray;
                ShortcutEntry command = new ShortcutEntry();
                // A null or DBNull delay cell is parsed as "0".
                FixedConvert.ToDoubleTry(((((dataRowItems[itemArgIndex] != null) && (dataRowItems[itemArgIndex].GetType() != typeof(DBNull))) ? dataRowItems[itemArgIndex].ToString() : "0")), out time);
                // Delays are relative, so TimeCode is the running sum: delays 10 and 15 give
                // TimeCodes 10 and 25. The sum is updated before the key check, so a row with no
                // key still adds its delay to the rows after it.
                command.TimeCode = time + dataGridLastTime;
                dataGridLastTime = command.TimeCode;
                ++itemArgIndex;
                command.Key = ((((dataRowItems[itemArgIndex] != null) && (dataRowItems[itemArgIndex].GetType() != typeof(DBNull))) ? dataRowItems[itemArgIndex].ToString()
                    : string.Empty)); ;
                ++itemArgIndex;
                // A row with no key produces no command.
                if (!string.IsNullOrEmpty(command.Key))
                {
                    command.Value = ((((dataRowItems[itemArgIndex] != null) && (dataRowItems[itemArgIndex].GetType() != typeof(DBNull))) ? dataRowItems[itemArgIndex].ToString()
                        : string.Empty)); ;
                    ++itemArgIndex;
                    // Argument columns are read as key/value pairs, starting at index 3, while the
                    // index stays below Length - 2. Empty pairs are kept as ShortcutArg entries
                    // holding empty strings.
                    for (; itemArgIndex < dataRowItems.Length - 2; itemArgIndex += 2)
                    {
                        string key = ((((dataRowItems[itemArgIndex] != null) && (dataRowItems[itemArgIndex].GetType() != typeof(DBNull))) ? dataRowItems[itemArgIndex].ToString()
                            : string.Empty)); ;
                        string value = ((((dataRowItems[(itemArgIndex + 1)] != null) && (dataRowItems[(itemArgIndex + 1)].GetType() != typeof(DBNull))) ? dataRowItems[(itemArgIndex + 1)].ToString()
                            : string.Empty)); ;
                        command.EntryCollection.Add(new ShortcutArg(key, value));
                    }
                    Controller.Commands.Add(command);
                }
            }
            this.itemsSerializing = false;
        }

        /// <summary>
        /// Builds a table row for one command without adding it to the table. lastTime is the
        /// absolute time of the step before, and the delay cell holds the difference.
        /// </summary>
        private DataRow GetDataRowFromItem(ShortcutEntry command, double lastTime)
        {
            int dataItemIndex = 0;
            string commandKey = string.Empty;
            if (!string.IsNullOrEmpty(command.Key))
            {
                commandKey = command.Key;
            }
            else
            {
                // A command without a key is shown under placeholder text rather than as a blank
                // cell.
                commandKey = "invalid shortcut";
            }
            DataRow newRow = ItemSource.NewRow();
            string delayTime = string.Empty;
            // Example: TimeCode -12.345 with lastTime 10 gives 12.345 - 10 = 2.345, rounded away
            // from zero to 2.35. A negative difference is written as 0, while an exact zero leaves
            // the cell empty.
            double time = Math.Abs(command.TimeCode);
            time = time - lastTime;
            if (time != 0)
            {
                time = time <= 0 ? 0 : time;
                delayTime = FixedConvert.ToString(Math.Round(time, 2, MidpointRounding.AwayFromZero));
            }
            // A row narrower than the three fixed columns is returned with no values set.
            if (newRow == null || newRow.ItemArray.Length < 3)
            {
                return newRow;
            }
            newRow[dataItemIndex++] = delayTime;
            newRow[dataItemIndex++] = commandKey;
            newRow[dataItemIndex++] = command.Value;
            if (command.EntryCollection.Count == 0)
            {
                return newRow;
            }
            // Argument pairs that do not fit below Length - 2 are not written.
            foreach (ShortcutArg pair in command.EntryCollection)
            {
                if (dataItemIndex < newRow.ItemArray.Length - 2)
                {
                    newRow[dataItemIndex++] = pair.Key;
                    newRow[dataItemIndex++] = pair.Value;
                }
            }
            return newRow;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs once, because it unsubscribes itself before wiring the transport, grid and
            // controller events.
            Loaded -= OnLoaded;
            IsVisibleChanged += OnIsVisibleChanged;
            Controller.Commands.CollectionChanged += OnCommandsCollectionChanged;
            TransportControls.PlayClicked += OnPlayClicked;
            TransportControls.StopClicked += OnStopClicked;
            TransportControls.RecordClicked += OnRecordButtonClicked;
            TransportControls.Loop_Toggle_Button.Focusable = true;
            TransportControls.Play_Toggle_Button.Focusable = true;
            TransportControls.Stop_Toggle_Button.Focusable = true;
            TransportControls.Rec_Toggle_Button.Focusable = true;
            MacroDataGrid.ContextMenuOpening += OnDataGridContextMenuOpening;
            CreateDataTable();
            MacroDataGrid.CellEditEnding += OnDataGridCellEditEnding;
            Controller.LoadDefaults(SessionHandler.GetSessionHandler());
            Controller.IsPlayingChanged += OnControllerIsPlayingChanged;
            Controller.IsRecordingChanged += OnControllerIsRecordingChanged;
            Controller.TransportControl.HitTestVisibilityChanged += OnHitTestVisibilityChanged;
        }

        /// <summary>
        /// Takes over the record button by cancelling its default action. While recording is
        /// active, ConfigurationManager.Record(true) is called; otherwise the transport is stopped
        /// and the grid is applied.
        /// </summary>
        private void OnRecordButtonClicked(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            if (ConfigurationManager.TransportController.IsRecording)
            {
                ConfigurationManager.Record(true);
                return;
            }
            ConfigurationManager.Stop();
            OnApplyButtonClicked(this, null);
        }

        private void OnRedoMenuItemClicked(object sender, RoutedEventArgs e)
        {
            Redo();
        }

        private void OnUndoMenuItemClicked(object sender, RoutedEventArgs e)
        {
            Undo();
        }

        private void OnTransportControlLoaded(object sender, RoutedEventArgs e)
        {
            ConfigurationManager.UpdateTransportControls();
        }

        // Allow shift+enter in value fields to insert a newline.
        private void OnValueKeyDown(object sender, KeyEventArgs e)
        {
            TextBox valueTextBox = sender as TextBox;
            if (valueTextBox == null)
            {
                return;
            }

            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // The CRLF goes in at the caret and the caret moves past it. Marking the key
                    // handled stops Enter from reaching the other KeyDown handlers up the tree.
                    int oldCaretIndex = valueTextBox.CaretIndex;
                    valueTextBox.Text = valueTextBox.Text.Insert(oldCaretIndex, "\r\n");
                    valueTextBox.CaretIndex = oldCaretIndex + "\r\n".Length;
                    e.Handled = true;
                }
            }
        }

        // Handle various user input.
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Focus is matched by exact type. While a TextBox or TextBlock has focus, only Tab,
            // Escape and Enter are acted on and every other key returns untouched, so the Ctrl
            // shortcuts below do not fire while typing.
            Type focusedType = Keyboard.FocusedElement == null ? null : Keyboard.FocusedElement.GetType();
            if (focusedType != null)
            {
                if (focusedType == typeof(TextBox) || focusedType == typeof(TextBlock))
                {
                    switch (e.Key)
                    {
                        case Key.Tab:
                            MacroDataGrid.CommitEdit();
                            return;
                        case Key.Escape:
                            MacroDataGrid.CancelEdit();
                            return;
                        // Enter applies the grid. The event is not marked handled, so the key
                        // still reaches the focused editor.
                        case Key.Enter:
                            OnApplyButtonClicked(this, null);
                            return;
                        default:
                            return;
                    }
                }
            }

            // During recording or gesture capture, key presses are also passed to InputHandler;
            // the handling below continues afterwards.
            if (Controller.TransportControl.IsRecording ||
                Controller.TransportControl.IsRecordingPrimaryGesture ||
                Controller.TransportControl.IsRecordingSecondaryGesture)
            {
                Macros.InputHandler.ProcessKeyCombo(e);
            }

            // Disable alt+space or f10 to access default window menu.
            if (e.Key == Key.System)
            {
                ModifierKeys modifierKey = Keyboard.Modifiers;
                Key key = e.SystemKey;
                if ((modifierKey == ModifierKeys.Alt && key == Key.Space) || key == Key.F10)
                {
                    e.Handled = true;
                }
            }

            // Delete and Backspace blank the selected cells rather than removing rows, then apply.
            // Only Backspace is marked handled.
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                if (ItemSource != null)
                {
                    DeleteSelected();
                }
                e.Handled = e.Key == Key.Back;
                OnApplyButtonClicked(this, null);
                return;
            }

            // Escape goes through the cancel path, which restores Reference from OriginalCommands
            // and hides the window.
            if (e.Key == Key.Escape)
            {
                OnCancelButtonClicked(this, e);
                e.Handled = true;
            }

            // Unhandled Control_ and Shift_ key comboss...
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                return;
            }

            // Ctrl shortcuts call the menu handlers with a bare RoutedEventArgs whose RoutedEvent
            // is null, so those handlers leave Handled alone. Ctrl+Shift+V inserts rows before
            // pasting, while Ctrl+V overwrites.
            if (e.Key == Key.X)
            {
                OnCutMenuItemClicked(this, new RoutedEventArgs());
                return;
            }

            if (e.Key == Key.C)
            {
                OnCopyMenuItemClicked(this, new RoutedEventArgs());
                return;
            }

            if (e.Key == Key.V)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    OnInsertPasteMenuItemClicked(this, new RoutedEventArgs());
                    return;
                }
                OnPasteMenuItemClicked(this, new RoutedEventArgs());
                return;
            }

            if (e.Key == Key.I)
            {
                OnInsertMenuItemClicked(this, new RoutedEventArgs());
                return;
            }

            if (e.Key == Key.Z)
            {
                OnUndoMenuItemClicked(this, new RoutedEventArgs());
                return;
            }

            if (e.Key == Key.Y)
            {
                OnRedoMenuItemClicked(this, new RoutedEventArgs());
            }
        }

        private void DeleteSelected()
        {
            // Marks the editor dirty even when nothing is selected. Selected cells are blanked and
            // one undo snapshot is pushed afterwards; rows stay in place.
            Controller.IsApplyEnabled = true;
            if (MacroDataGrid.SelectedCells.Count > 0)
            {
                itemsSerializing = true;
                foreach (DataGridCellInfo cellInfo in MacroDataGrid.SelectedCells)
                {
                    if (cellInfo.IsValid && cellInfo.Item is DataRowView)
                    {
                        DataRow row = ((DataRowView)cellInfo.Item).Row;
                        int rowIndex = ItemSource.Rows.IndexOf(row);
                        // The grid column's DisplayIndex is used as the table column index, so
                        // this relies on the display order matching the table's column order.
                        int columnIndex = cellInfo.Column.DisplayIndex;
                        if (rowIndex >= 0 && columnIndex >= 0 && ItemSource.Rows.Count > rowIndex && ItemSource.Columns.Count > columnIndex)
                        {
                            ItemSource.Rows[rowIndex][columnIndex] = string.Empty;
                            MacroDataGrid.UpdateLayout();
                        }
                    }
                }
                itemsSerializing = false;
                SaveUndo();
            }
        }

        /// <summary>
        /// Writes the edited steps into the shared reference list. If nothing was edited, the
        /// working copy, which holds the steps last applied, is written back instead.
        /// </summary>
        private void OnApplyButtonClicked(object sender, RoutedEventArgs e)
        {
            TransportController transportController = Controller.TransportControl;
            if (transportController.IsRecording || transportController.IsPlaying)
            {
                ConfigurationManager.Stop();
            }

            // Taken from the working copy, so an apply with no edits writes the steps last applied
            // and does not revert them to the originals.
            ObservableCollection<ShortcutEntry> currentCommands = new ObservableCollection<ShortcutEntry>(Controller.Commands);
            // Reference.Commands is rewritten between DereferenceCollectionChange and
            // ReferenceCollectionChange, as in cancel, play and stop.
            Controller.DereferenceCollectionChange();
            Controller.Reference.Commands.Clear();
            // When OK is applying, OriginalCommands is rebuilt as well, so a later Cancel or Stop
            // restores this state.
            if (UpdateOriginals)
            {
                Controller.OriginalCommands.Clear();
            }

            // With edits pending, or on OK, Controller.Commands is rebuilt from the grid and used
            // in place of the copy taken above.
            if (Controller.IsApplyEnabled || UpdateOriginals)
            {
                UpdateCommandsFromData();
                currentCommands = Controller.Commands;
            }

            // Detach collections.
            foreach (var command in currentCommands)
            {
                // Each entry and its arguments are copied, so Reference holds no ShortcutEntry or
                // ShortcutArg objects from Controller.Commands. On OK, Reference and
                // OriginalCommands hold the same copies.
                ShortcutEntry detachedCommand = new ShortcutEntry();
                detachedCommand.Key = command.Key;
                detachedCommand.Value = command.Value;
                detachedCommand.TimeCode = command.TimeCode;
                foreach (ShortcutArg arg in command.EntryCollection)
                {
                    detachedCommand.EntryCollection.Add(new ShortcutArg(arg.Key, arg.Value));
                }
                // Steps without a key are not written to either list.
                if (!string.IsNullOrEmpty(detachedCommand.Key))
                {
                    if (UpdateOriginals)
                    {
                        Controller.OriginalCommands.Add(detachedCommand);
                    }
                    Controller.Reference.Commands.Add(detachedCommand);
                }
            }
            // The apply flag is cleared before saving, so a second apply with no new edits writes
            // the same steps again.
            Controller.IsApplyEnabled = false;
            ConfigurationManager.UpdateTransportControls();
            ConfigurationManager.Save();
            Controller.ReferenceCollectionChange();
            // Cleared last, so only this one apply rebuilds the originals.
            UpdateOriginals = false;
        }

        private void OnCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            // Puts the OriginalCommands instances back into Reference, clears the dirty flag,
            // hides the window and serializes the session. Hiding raises IsVisibleChanged, which
            // unsubscribes from Controller.Commands.
            TransportController transportController = Controller.TransportControl;
            if (transportController.IsRecording || transportController.IsPlaying)
            {
                ConfigurationManager.Stop();
            }

            Controller.DereferenceCollectionChange();
            Controller.Reference.Commands.Clear();
            foreach (var command in Controller.OriginalCommands)
            {
                Controller.Reference.Commands.Add(command);
            }

            Controller.ReferenceCollectionChange();
            Controller.IsApplyEnabled = false;
            this.Visibility = Visibility.Hidden;
            Controller.Serialize(SessionHandler.GetSessionHandler());
            ConfigurationManager.UpdateTransportControls();
        }

        private void OnOKButtonClicked(object sender, RoutedEventArgs e)
        {
            // UpdateOriginals makes the apply rebuild OriginalCommands too, so the cancel that
            // follows restores exactly what was just applied before it hides the window.
            UpdateOriginals = true;
            OnApplyButtonClicked(this, e);
            OnCancelButtonClicked(this, e);
            e.Handled = true;
        }

        private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
        {
            // Closing goes through cancel, so Reference reverts to OriginalCommands.
            OnCancelButtonClicked(this, e);
            e.Handled = true;
        }

        private void OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Starting a text edit in any cell marks the editor dirty, so the next apply rebuilds
            // the commands from the grid.
            if (e.EditingElement is TextBox)
            {
                Controller.IsApplyEnabled = true;
            }
        }

        private void OnCommandsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Mirrors changes made to Controller.Commands into the table. Changes made by the
            // editor itself arrive while itemsSerializing is set and are ignored.
            if (itemsSerializing)
            {
                return;
            }
            // For an Add, a row is built for each new entry that has a key, with its delay
            // measured from the previous entry. A first entry measures from its own time, so a
            // positive time gives an empty delay.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object newItem in e.NewItems)
                {
                    if (newItem is ShortcutEntry)
                    {
                        ShortcutEntry command = (ShortcutEntry)newItem;

                        if (!string.IsNullOrEmpty(command.Key))
                        {
                            double lastTime = command.TimeCode;
                            int commandCollectionIndex = Controller.Commands.IndexOf(command);
                            if (commandCollectionIndex >= 1)
                            {
                                lastTime = Controller.Commands[commandCollectionIndex - 1].TimeCode;
                            }

                            lastTime = lastTime <= 0 ? 0 : lastTime;
                            DataRow row = GetDataRowFromItem(command, lastTime);


                            // Need to invoke on dispatcher.
                            NetUtilities.BeginInvokeIfNecessary(() =>
                            {
                                // The row is added, selected and scrolled to inside the dispatcher
                                // callback, and the snapshot is taken there, after the row exists.
                                ItemSource.Rows.Add(row);
                                MacroDataGrid.SelectedIndex = ItemSource.Rows.IndexOf(row);
                                MacroDataGrid.ScrollIntoView(MacroDataGrid.SelectedItem);
                                Controller.IsApplyEnabled = true;
                                SaveUndo();
                            });

                        }
                    }
                }
            }
            else
            {
                // Any other action rebuilds the whole table from Controller.Commands.
                ItemSource.Clear();
                foreach (var command in Controller.Commands)
                {
                    double lastTime = 0;

                    if (ItemSource.Rows.Count != 0)
                    {
                        int commandIndex;
                        ShortcutEntry currentCommand;

                        // lastTime becomes the largest TimeCode among earlier entries. An entry
                        // earlier than that is moved later by adding lastTime, which changes the
                        // ShortcutEntry itself: an earlier maximum of 20 and an own time of 5 give
                        // 25.
                        for (commandIndex = Controller.Commands.IndexOf(command) - 1; commandIndex >= 0; commandIndex--)
                        {
                            currentCommand = Controller.Commands[commandIndex];
                            if (!ReferenceEquals(currentCommand, command) && currentCommand.TimeCode > lastTime)
                            {
                                lastTime = currentCommand.TimeCode;
                            }
                        }

                        if (command.TimeCode < lastTime)
                        {
                            command.TimeCode += lastTime;
                        }
                    }
                    else
                    {
                        // The first entry reached while the table is still empty is set to time 0.
                        command.TimeCode = 0;
                    }

                    if (!string.IsNullOrEmpty(command.Key))
                    {
                        DataRow row = GetDataRowFromItem(command, lastTime);


                        // The row goes one past the selected row: SelectedIndex 2 puts it at 3.
                        // With no selected cells the index is Rows.Count + 2, past the end, which
                        // InsertAt treats as an append.
                        int insertIndex = MacroDataGrid.SelectedIndex;
                        if (MacroDataGrid.SelectedCells != null && MacroDataGrid.SelectedCells.Count == 0)
                        {
                            insertIndex = ItemSource.Rows.Count + 1;
                        }
                        insertIndex += 1;

                        ItemSource.Rows.InsertAt(row, insertIndex);
                        MacroDataGrid.SelectedIndex = ItemSource.Rows.IndexOf(row);
                        MacroDataGrid.ScrollIntoView(MacroDataGrid.SelectedItem);
                        Controller.IsApplyEnabled = true;
                        // One snapshot is pushed for each row inserted.
                        SaveUndo();
                    }
                }
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When shown, the grid is rebuilt from Controller.Commands with fresh history and the
            // dirty flag cleared. Removing the handler before adding it keeps a single
            // subscription; when hidden, changes to Commands no longer reach the table.
            if (this.Visibility == Visibility.Visible)
            {
                ResetDataGrid();
                Controller.IsApplyEnabled = false;
                Controller.Commands.CollectionChanged -= OnCommandsCollectionChanged;
                Controller.Commands.CollectionChanged += OnCommandsCollectionChanged;
            }
            else
            {
                Controller.Commands.CollectionChanged -= OnCommandsCollectionChanged;
            }
        }

        private void OnDataGridRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // A committed row edit applies at once, so Reference follows the grid without the
            // Apply button.
            if (e.EditAction == DataGridEditAction.Commit)
            {
                Controller.IsApplyEnabled = true;
                OnApplyButtonClicked(this, null);
                return;
            }
        }

        private void OnDataGridTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Takes the undo snapshot for a cell edit. OnDataGridCellEditEnding stores the edited
            // item, and when a binding update then reports that same item as current, one snapshot
            // is pushed and the marker is cleared.
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid == null || currentEditCell == null)
            {
                return;
            }
            if (currentEditCell == dataGrid.CurrentItem)
            {
                currentEditCell = null;
                if (!itemsSerializing)
                {
                    SaveUndo();
                }
            }
        }

        private void OnDataGridCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid == null)
            {
                return;
            }

            // Stored before the commit check, so a cancelled edit also leaves the marker set for
            // OnDataGridTargetUpdated.
            currentEditCell = dataGrid.CurrentItem;

            if (e.EditAction == DataGridEditAction.Commit)
            {
                // A committed cell edit also applies at once.
                Controller.IsApplyEnabled = true;
                OnApplyButtonClicked(this, null);
            }
        }

        private void OnDataGridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Cut and Copy need a selection, and the two paste items need text on the clipboard.
            // The menu is then opened here and the event is marked handled.
            CutMenuItem.IsEnabled = CopyMenuItem.IsEnabled = MacroDataGrid.SelectedCells.Count > 0;
            PasteMenuItem.IsEnabled = Clipboard.ContainsText();
            InsertPasteMenuItem.IsEnabled = Clipboard.ContainsText();

            if (MacroDataGrid?.ContextMenu != null)
            {
                MacroDataGrid.ContextMenu.IsOpen = true;
            }

            e.Handled = true;
        }

        void OnControllerIsPlayingChanged(object sender, EventArgs e)
        {
            // The grid accepts mouse input only while the reference macro is neither playing nor
            // recording and the transport control is hit-test visible. The three handlers share
            // this rule.
            MacroDataGrid.IsHitTestVisible = !Controller.Reference.IsPlaying && !Controller.Reference.IsRecording && Controller.TransportControl.IsHitTestVisible;
        }

        void OnControllerIsRecordingChanged(object sender, EventArgs e)
        {
            MacroDataGrid.IsHitTestVisible = !Controller.Reference.IsPlaying && !Controller.Reference.IsRecording && Controller.TransportControl.IsHitTestVisible;
        }

        void OnHitTestVisibilityChanged(object sender, EventArgs e)
        {
            // Queued with BeginInvoke, so the update runs later on the window's dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                MacroDataGrid.IsHitTestVisible = !Controller.Reference.IsPlaying && !Controller.Reference.IsRecording && Controller.TransportControl.IsHitTestVisible;
            }));
        }

        private void OnCutMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Copies the selection without headers, then removes it through the Delete menu
            // handler and pushes a snapshot. An exception from the copy command is swallowed so
            // that the delete still runs.
            MacroDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
            try
            {
                // Add the selected cell(s) content to the clipboard.
                ApplicationCommands.Copy.Execute(null, MacroDataGrid);
            }
            catch
            {
            }
            OnDeleteMenuItemClicked(sender, e);
            SaveUndo();
            Controller.IsApplyEnabled = true;
            // RoutedEvent is null when this is called from the keyboard handler with a bare
            // RoutedEventArgs, so Handled is set only for real menu clicks.
            if (e.RoutedEvent != null)
            {
                e.Handled = true;
            }
        }

        private void OnCopyMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Same clipboard step as cut, with nothing removed. The copy mode is set on each call
            // so that column headers are left out.
            MacroDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
            try
            {
                // Add the selected cell(s) content to the clipboard.
                ApplicationCommands.Copy.Execute(null, MacroDataGrid);
            }
            catch
            {
            }
            if (e.RoutedEvent != null)
            {
                e.Handled = true;
            }
        }
        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            // Finds the cell container for a column index in a row container. If the row has no
            // cells presenter yet, its template is applied first; if the cell is not realized, the
            // column is scrolled into view and the lookup retried. Returns null when the row is
            // null or a lookup still fails.
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = WpfUtilities.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = WpfUtilities.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }
            }
            return null;
        }

        private void OnPasteMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // A null parse result means there is nothing to paste; the event is still marked
            // handled.
            List<string[]> clipboardData = MacroClipboardHelper.ParseClipboardData();
            if (clipboardData == null)
            {
                if (e.RoutedEvent != null)
                {
                    e.Handled = true;
                }

                return;
            }

            // Paste overwrites cells from the top-left of the selection, the smallest row index
            // and smallest display column among selected cells. Both start one past the last
            // index, so any selected cell lowers them; if they stay unchanged, each falls back to
            // 0.
            int startColumn = MacroDataGrid.Columns.Count;
            int startRow = MacroDataGrid.Items.Count;
            foreach (DataGridCellInfo c in this.MacroDataGrid.SelectedCells)
            {
                if (c.Column != null && c.Item != null)
                {
                    int selectedRowIndex = MacroDataGrid.Items.IndexOf(c.Item);
                    if (selectedRowIndex < startRow)
                    {
                        startRow = selectedRowIndex;
                    }
                    if (c.Column.DisplayIndex < startColumn)
                    {
                        startColumn = c.Column.DisplayIndex;
                    }
                }
            }

            if (startColumn == MacroDataGrid.Columns.Count)
            {
                startColumn = 0;
            }

            if (startRow == MacroDataGrid.Items.Count)
            {
                startRow = 0;
            }

            int beginRow = Math.Max(0, startRow);
            int endRow = MacroDataGrid.Items.Count - 1;

            // Add new rows if the clipboard holds several rows.
            if (clipboardData.Count > 1)
            {
                // Rows are appended until endRow reaches beginRow + the clipboard row count.
                // Example: 3 rows (endRow 2), 2 clipboard rows and beginRow 2; rows are added
                // until endRow is 4, and rows 2 and 3 are written.
                while (endRow < beginRow + clipboardData.Count)
                {
                    ItemSource.Rows.Add(ItemSource.NewRow());
                    endRow = MacroDataGrid.Items.Count - 1;
                }
            }
            else
            {
                // For a single clipboard row, endRow moves one past the last row so the loop can
                // reach it. Pasting into the last row appends a blank row beneath it.
                endRow += 1;
                if (beginRow == MacroDataGrid.Items.Count - 1)
                {
                    ItemSource.Rows.Add(ItemSource.NewRow());
                }
            }

            int beginColumn = Math.Max(0, startColumn);
            int endColumn = MacroDataGrid.Columns.Count - 1;
            int rowIndex = 0;

            // itemsSerializing is held while cells are written through the columns, so
            // OnDataGridTargetUpdated pushes no snapshot; one snapshot is pushed at the end.
            itemsSerializing = true;
            int currentIndex = 0;
            for (int row = beginRow; row < endRow && rowIndex < clipboardData.Count; row++, rowIndex++)
            {
                currentIndex = row;
                if (row == beginRow)
                {
                    // The start cell of the first row is given an empty string first. The loop
                    // then writes clipboard values from beginColumn while cIndex stays below the
                    // last column index.
                    MacroDataGrid.ColumnFromDisplayIndex(beginColumn).OnPastingCellClipboardContent(MacroDataGrid.Items[row], "");
                }
                for (int column = 0, cIndex = beginColumn; cIndex < endColumn && column < clipboardData[rowIndex].Length; cIndex++, column++)
                {
                    MacroDataGrid.ColumnFromDisplayIndex(cIndex).OnPastingCellClipboardContent(MacroDataGrid.Items[row], clipboardData[rowIndex][column]);
                }
            }

            // The selection is reset to the start column of the last row written, scrolling that
            // row into view when its container is not realized.
            MacroDataGrid.SelectedCells.Clear();
            object newItem = MacroDataGrid.Items[currentIndex];
            DataGridRow newRow = MacroDataGrid.ItemContainerGenerator.ContainerFromIndex(currentIndex) as DataGridRow;
            if (newRow == null)
            {
                // May be virtualized, bring into view and try again.
                MacroDataGrid.ScrollIntoView(newItem);
                newRow = MacroDataGrid.ItemContainerGenerator.ContainerFromIndex(currentIndex) as DataGridRow;
            }

            if (newRow != null)
            {
                DataGridCell cell = MacroEditor.GetCell(MacroDataGrid, newRow, beginColumn);
                if (cell != null)
                {
                    DataGridCellInfo cellInfo = new DataGridCellInfo(cell);
                    MacroDataGrid.SelectedCells.Add(cellInfo);
                    cell.Focus();
                }
            }

            itemsSerializing = false;
            SaveUndo();

            Controller.IsApplyEnabled = true;
            if (e.RoutedEvent != null)
            {
                e.Handled = true;
            }
        }

        private void OnInsertPasteMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Makes room for the clipboard: as many blank rows as clipboard rows are inserted at
            // the topmost selected row, or row 0, and each new row's first cell is selected.
            // OnPasteMenuItemClicked then fills the new rows from that top-left cell.
            List<string[]> clipboardData = MacroClipboardHelper.ParseClipboardData();
            if (clipboardData == null)
            {
                if (e.RoutedEvent != null)
                {
                    e.Handled = true;
                }
                return;
            }

            // itemsSerializing is set here and cleared at the end of the paste that follows, so
            // the inserted rows and pasted values share one snapshot.
            itemsSerializing = true;
            Controller.IsApplyEnabled = true;

            int startInsertRow = MacroDataGrid.Items.Count;
            foreach (DataGridCellInfo c in this.MacroDataGrid.SelectedCells)
            {
                if (c.Column != null && c.Item != null)
                {
                    int rowIndex = MacroDataGrid.Items.IndexOf(c.Item);
                    if (rowIndex < startInsertRow)
                    {
                        startInsertRow = rowIndex;
                    }
                }
            }

            if (startInsertRow == MacroDataGrid.Items.Count)
            {
                startInsertRow = 0;
            }

            if (startInsertRow < ItemSource.Rows.Count)
            {
                for (int i = 0; i < clipboardData.Count; i++)
                {
                    ItemSource.Rows.InsertAt(ItemSource.NewRow(), startInsertRow);
                }
            }
            else
            {
                for (int i = 0; i < clipboardData.Count; i++)
                {
                    ItemSource.Rows.Add(ItemSource.NewRow());
                }
            }

            MacroDataGrid.SelectedCells.Clear();
            for (int i = startInsertRow; i < startInsertRow + clipboardData.Count; i++)
            {
                object newItem = MacroDataGrid.Items[i];
                DataGridRow newRow = MacroDataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (newRow == null)
                {
                    // May be virtualized, bring into view and try again.
                    MacroDataGrid.ScrollIntoView(newItem);
                    newRow = MacroDataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                }
                if (newRow != null)
                {
                    DataGridCell cell = MacroEditor.GetCell(MacroDataGrid, newRow, 0);
                    if (cell != null)
                    {
                        DataGridCellInfo cellInfo = new DataGridCellInfo(cell);
                        MacroDataGrid.SelectedCells.Add(cellInfo);
                        cell.Focus();
                    }
                }
            }

            OnPasteMenuItemClicked(sender, e);
        }

        private void OnInsertMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Inserts a blank row above the selected row. The row is appended instead when nothing
            // is selected or the index lies past the last row.
            if (ItemSource == null)
            {
                return;
            }
            Controller.IsApplyEnabled = true;
            DataRow emptyRow = ItemSource.NewRow();
            if (MacroDataGrid.SelectedIndex != -1 || MacroDataGrid.SelectedItems.Count != 0)
            {
                int selectedIndex = MacroDataGrid.SelectedIndex;
                if (selectedIndex < ItemSource.Rows.Count)
                {
                    ItemSource.Rows.InsertAt(emptyRow, selectedIndex);
                }
                else
                {
                    ItemSource.Rows.Add(emptyRow);
                }
            }
            else
            {
                ItemSource.Rows.Add(emptyRow);
            }
        }

        private void OnDeleteRowMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Removes whole rows. When only cells are selected, the rows holding them are first
            // added to SelectedItems, so a cell selection deletes its rows.
            if (ItemSource == null)
            {
                return;
            }

            itemsSerializing = true;
            if (MacroDataGrid.SelectedItems.Count < 1)
            {
                foreach (DataGridCellInfo cellInfo in MacroDataGrid.SelectedCells)
                {
                    if (cellInfo.IsValid && cellInfo.Item is DataRowView)
                    {
                        DataRow row = ((DataRowView)cellInfo.Item).Row;
                        int rowIndex = ItemSource.Rows.IndexOf(row);
                        object rowItem = MacroDataGrid.Items[rowIndex];
                        if (rowItem != null && !MacroDataGrid.SelectedItems.Contains(rowItem))
                        {
                            MacroDataGrid.SelectedItems.Add(rowItem);
                        }
                    }
                }
            }

            Controller.IsApplyEnabled = true;

            // All target rows are collected before any is removed, because removing a row shifts
            // later indexes.
            List<DataRow> removeRows = new List<DataRow>();
            foreach (object selectedItem in MacroDataGrid.SelectedItems)
            {
                int rowIndex = MacroDataGrid.Items.IndexOf(selectedItem);
                if (rowIndex > -1 && rowIndex < ItemSource.Rows.Count)
                {
                    removeRows.Add(ItemSource.Rows[rowIndex]);
                }
            }
            foreach (DataRow row in removeRows)
            {
                if (row.ItemArray[0] != null)
                {
                    ItemSource.Rows.Remove(row);
                }
            }
            itemsSerializing = false;
            // One snapshot is pushed after all removals, then Controller.Commands is rebuilt from
            // the remaining rows.
            SaveUndo();
            UpdateCommandsFromData();
        }

        private void OnDeleteMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // With no whole rows selected, this blanks cells through DeleteSelected; otherwise the
            // selected rows are removed. Commands are rebuilt from the table in both cases.
            if (ItemSource == null)
            {
                return;
            }
            Controller.IsApplyEnabled = true;
            if (MacroDataGrid.SelectedItems.Count < 1)
            {
                DeleteSelected();
                UpdateCommandsFromData();
                return;
            }
            List<DataRow> removeRows = new List<DataRow>();
            foreach (object selectedItem in MacroDataGrid.SelectedItems)
            {
                int rowIndex = MacroDataGrid.Items.IndexOf(selectedItem);
                if (rowIndex > -1 && rowIndex < ItemSource.Rows.Count)
                {
                    removeRows.Add(ItemSource.Rows[rowIndex]);
                }
            }

            foreach (DataRow row in removeRows)
            {
                if (row.ItemArray[0] != null)
                {
                    ItemSource.Rows.Remove(row);
                }
            }
            UpdateCommandsFromData();
        }

        private void OnPlayClicked(object sender, CancelEventArgs e)
        {
            // Plays what is in the grid rather than what was last applied. Commands is rebuilt
            // from the table, its entries replace Reference's before ConfigurationManager.Play,
            // and the transport's default action is cancelled.
            Controller.DereferenceCollectionChange();
            Controller.Reference.Commands.Clear();
            UpdateCommandsFromData();
            foreach (ShortcutEntry command in Controller.Commands)
            {
                Controller.Reference.Commands.Add(command);
            }
            Controller.ReferenceCollectionChange();
            ConfigurationManager.Play();
            e.Cancel = true;
        }

        private void OnStopClicked(object sender, CancelEventArgs e)
        {
            // The recording state is read before Stop. OriginalCommands then replaces what Play
            // placed in Reference, and when a recording was running the grid is applied
            // afterwards.
            bool wasRecording = ConfigurationManager.IsRecording;
            ConfigurationManager.Stop();
            Controller.DereferenceCollectionChange();
            Controller.Reference.Commands.Clear();
            foreach (var command in Controller.OriginalCommands)
            {
                Controller.Reference.Commands.Add(command);
            }

            Controller.ReferenceCollectionChange();
            e.Cancel = true;

            if (wasRecording)
            {
                OnApplyButtonClicked(this, null);
            }
        }

        #endregion Methods
    }
}
