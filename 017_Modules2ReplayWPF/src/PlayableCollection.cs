/*
 * A collection of clips or playlist items that adds undo and redo stacks and tracks which item
 * plays on the main window's active output. Removing an item, clearing the list, or changing an
 * item's State property recomputes that item's claim on the output. The same recompute also
 * refreshes the per-output IsOnOutput flag.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Framework.UI.Video;
using Modules2.Replay.WPF.UndoRedo;

namespace Modules2.Replay.WPF
{
    [Serializable]
    public class PlayableCollection<T> : SerializableCollection<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Not serialized; the UndoStack and RedoStack properties recreate the stacks on first use
        /// after deserialization, which does not run field initializers.
        /// </summary>
        [NonSerialized]
        private UndoRedoStack<IUndoRedo> m_undoStack = new UndoRedoStack<IUndoRedo>( DEFAULTLIMIT );
        [NonSerialized]
        private UndoRedoStack<IUndoRedo> m_redoStack = new UndoRedoStack<IUndoRedo>( DEFAULTLIMIT );

        // this is the item (clip or playlist)  that is currently being played. Should only ever be one for each output
        ObservableCollectionEx<Boolean> m_IsOnOutput = new ObservableCollectionEx<bool>();
        /// <summary>
        /// One flag per output id, indexed by outputId in IsCurrentModelOnOutput, so it must
        /// already hold an entry for every output used there.
        /// </summary>
        public ObservableCollectionEx<Boolean> IsOnOutput { get { return this.m_IsOnOutput; }
            set
            {
                if ( this.m_IsOnOutput != value )
                {
                    this.m_IsOnOutput = value;
                    this.OnPropertyChanged( "IsOnOutput" );
                }
            }
        }
        /// <summary>
        /// The last item seen claiming the active output, or default when none does.
        /// </summary>
        private T m_ItemOnOutput;

        private const int DEFAULTLIMIT = 1;
        public UndoRedoStack<IUndoRedo> UndoStack { get { return m_undoStack ?? ( m_undoStack = new UndoRedoStack<IUndoRedo>( DEFAULTLIMIT ) ); } }
        public UndoRedoStack<IUndoRedo> RedoStack { get { return m_redoStack ?? ( m_redoStack = new UndoRedoStack<IUndoRedo>( DEFAULTLIMIT ) ); } }
        public bool CanUndo { get { return UndoStack.Count != 0; } }
        public bool CanRedo { get { return RedoStack.Count != 0; } }

        /// <summary>
        /// Undoes the latest action and moves it to the redo stack; nothing happens when the undo
        /// stack is empty. Redo mirrors this in the other direction.
        /// </summary>
        public void Undo()
        {
            if ( UndoStack.Count > 0 )
            {
                IUndoRedo action = UndoStack.Pop();
                action.Undo();
                RedoStack.Push( action );
            }
        }

        public void Redo()
        {
            if ( RedoStack.Count > 0 )
            {
                IUndoRedo action = RedoStack.Pop();
                action.Redo();
                UndoStack.Push( action );
            }
        }

        #region Collection Changes

        protected override void InsertItem( int index, T item )
        {
            base.InsertItem( index, item );
        }

        protected override void ClearItems()
        {
            // Taken before the clear. Afterwards Count is 0 and Contains fails, so the recompute
            // turns the active output's flag off and drops the claim.
            T playing = m_ItemOnOutput;
            base.ClearItems();
            if ( playing != null )
                IsCurrentModelOnOutput( playing );
        }

        protected override void RemoveItem( int index )
        {
            // Read before removal, since the index no longer refers to it afterwards; the
            // recompute runs only when the removed item held the output.
            T removed = this[index];
            base.RemoveItem( index );
            if ( m_ItemOnOutput != null && m_ItemOnOutput.Equals( removed ) )
                IsCurrentModelOnOutput( removed );
        }

        protected override void SetItem( int index, T item)
        {
            base.SetItem( index, item );
        }

        #endregion // Collection Changes

        #region Misc

        protected override void OnPropertyChanged( PropertyChangedEventArgs e )
        {
            base.OnPropertyChanged( e );
        }

        protected override void OnItemPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            T item = (T) sender;
            if ( item == null )
                return;

            // Only a State change triggers the recompute; base handling still runs for every
            // change.
            if ( e.PropertyName == "State" )
                IsCurrentModelOnOutput( item );
            
            base.OnItemPropertyChanged( sender, e );
        }

        /// <summary>
        /// Does nothing unless the main window is a MainWindow, and uses its active output id. The
        /// item claims the output when it reports being on it and is still in the list, and loses a
        /// claim it held otherwise.
        /// </summary>
        private void IsCurrentModelOnOutput( T item )
        {
            bool isOnOutput = false;

            MainWindow theMainWindow = (System.Windows.Application.Current.MainWindow as MainWindow);
            if ( theMainWindow == null )
                return;

            int outputId = theMainWindow.theModel.ActiveOutput;

            // if the list is clear, make sure to stop tracking the associated flag
            if ( Count == 0 )
                IsOnOutput[outputId] = false;

            if ( this is ClipsModel )
            {
                isOnOutput = ( item as Clip ).IsOnOutput( outputId ) && this.Contains( item );
            }
            else if ( this is PlaylistModel )
            {
                isOnOutput = (item as PlayListItem).IsOnOutput( outputId ) && this.Contains( item );
            }

            // the new item wants to now claim the output
            if ( isOnOutput )
            {
                m_ItemOnOutput = item;
            }

            // the old item was playiing, but is NOT playing now, or is removed...
            else if ( m_ItemOnOutput != null && m_ItemOnOutput.Equals( item ) )
            {
                m_ItemOnOutput = default(T);
            }

            // Recomputed from every item, so the flag stays true while any item still reports
            // being on the output.
            IsOnOutput[outputId] = this.Any( i => IsItemOnOutput( i, outputId ) );
        }

        private bool IsItemOnOutput( T item, int outputId )
        {
            if ( item is Clip )
                return ( item as Clip ).IsOnOutput( outputId );
            if ( item is PlayListItem )
                return ( item as PlayListItem ).IsOnOutput( outputId );
            // Items that are neither Clip nor PlayListItem never count as on output.
            return false;
        }

        #endregion // Misc
    }
}
