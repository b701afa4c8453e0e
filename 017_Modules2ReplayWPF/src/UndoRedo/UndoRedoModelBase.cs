using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>    
    /// Base class for UndoRedo functionality
    /// </summary>
    public class UndoRedoModelBase
    {
        #region Fields
        private List<int> _undoRowIndexes = new List<int>();
        private List<int> _redoRowIndexes = new List<int>();
        #endregion //Fields

        #region Constructor
        public UndoRedoModelBase()
        {}
        #endregion //Constructor

        #region Properties
        public List<int> UndoRowIndexes
        {
            get { return _undoRowIndexes; }
        }

        public List<int> RedoRowIndexes
        {
            get { return _redoRowIndexes; }
        }

        /// <summary>
        /// Holds information about the (clips/playlist) data
        /// which will be undone or redone
        /// true: clips data
        /// false: playlist
        /// </summary>
        public static bool IsClipsData { get; private set; }
        #endregion //Properties

        #region Methods
        /// <summary>
        /// Add to a stack (clips/playlist) for undo properties
        /// </summary>
        /// <typeparam name="T"> Can be PlaylistModel or ClipsModel</typeparam>
        /// <param name="dg">Desired Data Grid</param>
        /// <param name="rowIndex">Current row</param>
        /// <param name="property">Current property</param>
        /// <param name="value">Old value of the property</param>
        /// <param name="angle">Changed angle</param>
        /// <param name="model">Clips of Playlist model</param>
        /// <param name="batchUndo">List of undo properties</param>
        public void AddToUndoProperties<T>(ReplayDataGrid dg
                                         , int rowIndex, string property
                                         , Object value, int angle
                                         , T model
                                         , UndoRedoBatch<T> batchUndo)
        {
            // Every new record resets the static target flag used by UndoRedoCommandBase.
            IsClipsData = (model.GetType() == typeof(ClipsModel)) ? true : false;
            UndoRedoProperties<T> undo = new UndoRedoProperties<T>(dg,
                                                                   rowIndex,
                                                                   property,
                                                                   value,
                                                                   angle,
                                                                   model);
            if (undo != null)
            {
                // The batch is pushed on every call, so callers must pass it only once per batch.
                // Otherwise the same batch lands on the stack several times.
                if (batchUndo != null)
                {
                    batchUndo.Add(undo);
                    if (IsClipsData)
                    {
                        ClipsModel clipsModel = model as ClipsModel;
                        // A new edit empties the redo stack first, since redo history is no longer
                        // valid after the data diverges.
                        clipsModel.RedoStack.Clear();
                        clipsModel.UndoStack.Push(batchUndo);
                    }
                    else
                    {
                        PlaylistModel playlistModel = model as PlaylistModel;
                        playlistModel.RedoStack.Clear();
                        playlistModel.UndoStack.Push(batchUndo);
                    }
                }
                else
                {
                    if (IsClipsData)
                    {
                        ClipsModel clipsModel = model as ClipsModel;
                        clipsModel.RedoStack.Clear();
                        clipsModel.UndoStack.Push(undo);
                    }
                    else
                    {
                        PlaylistModel playlistModel = model as PlaylistModel;
                        playlistModel.RedoStack.Clear();
                        playlistModel.UndoStack.Push(undo);
                    }
                }
            }
        }
        #endregion

        #region Collection methods
        /// <summary>
        /// Add to undo stack range of items for Deletion
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dg">Desired Data Grid</param>
        /// <param name="items">List of deleted items</param>
        /// <param name="model">Clips or Playlist model</param>
        /// <param name="rows">Affected rows</param>
        /// <param name="IsPlaylist">For Clips -> IsPlaylist = false</param>
        public void AddToUndoCollectionDelete<T>(ReplayDataGrid dg
                                             , List<T> items
                                             , T model
                                             , List<int> rows
                                             , bool IsPlaylist)
        {
            // For collection operations the target is taken from IsPlaylist rather than from the
            // model's type.
            IsClipsData = !IsPlaylist;
            UndoRedoCollection<T> undo 
                                = new UndoRedoCollection<T>(dg, items,
                                                            rows,
                                                            IsClipsData,
                                                            ActionType.DeleteRange);
            if (undo != null)
            {
                if (IsClipsData)
                {
                    ClipsModel clipsModel = model as ClipsModel;
                    clipsModel.RedoStack.Clear();
                    clipsModel.UndoStack.Push(undo);
                }
                else
                {
                    PlaylistModel playlistModel = model as PlaylistModel;
                    playlistModel.RedoStack.Clear();
                    playlistModel.UndoStack.Push(undo);
                }
            }
        }

        /// <summary>
        /// Add to undo stack range of items for Pasting
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dg">Desired data grid</param>
        /// <param name="items">Items to be added</param>
        /// <param name="model">Clips or Playlist model</param>
        /// <param name="rows">List of affected rows</param>
        /// <param name="IsPlaylist">For Clips IsPlaylist -> false</param>
        public void AddToUndoCollectionPaste<T>(ReplayDataGrid dg
                                                , List<T> items
                                                , T model
                                                , List<int> rows
                                                , int syncPos
                                                , bool IsPlaylist)
        {
            IsClipsData = !IsPlaylist;
            UndoRedoCollection<T> undo 
                                = new UndoRedoCollection<T>(dg, items,
                                                            rows, syncPos,
                                                            IsClipsData,
                                                            ActionType.InsertRange);
            if (IsClipsData)
            {
                ClipsModel clipsModel = model as ClipsModel;
                clipsModel.RedoStack.Clear();
                clipsModel.UndoStack.Push(undo);
            }
            else
            {
                PlaylistModel playlistModel = model as PlaylistModel;
                playlistModel.RedoStack.Clear();
                playlistModel.UndoStack.Push(undo);
            }
        }

        /// <summary>
        /// Add to undo stack range of items for Moving
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dg">Desired data grid</param>
        /// <param name="items">Items to be added</param>
        /// <param name="model">Clips or Playlist model</param>
        /// <param name="changeColumn">Changed column</param>
        /// <param name="IsPlaylist">For Clips IsPlaylist -> false</param>
        public void AddToUndoCollectionMove<T>(ReplayDataGrid dg
                                             , List<T> items
                                             , T model
                                             , int changeColumn = -1
                                             , bool IsPlaylist = false)
        {
            IsClipsData = !IsPlaylist;
            // The move record receives the shared row index lists, which callers fill before this
            // call.
            UndoRedoCollection<T> undo 
                                = new UndoRedoCollection<T>(dg, items,
                                                            _undoRowIndexes,
                                                            _redoRowIndexes,
                                                            IsClipsData,
                                                            changeColumn,
                                                            ActionType.MoveRange);
            if (IsClipsData)
            {
                ClipsModel clipsModel = model as ClipsModel;
                clipsModel.RedoStack.Clear();
                clipsModel.UndoStack.Push(undo);
            }
            else
            {
                PlaylistModel playlistModel = model as PlaylistModel;
                playlistModel.RedoStack.Clear();
                playlistModel.UndoStack.Push(undo);
            }
        }
        #endregion // Collection methods
    }
}
