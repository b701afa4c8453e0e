/*
 * Exposes Undo and Redo as bindable commands that act on the main window's current clips model or
 * playlist model. The static UndoRedoModelBase.IsClipsData flag chooses the model. That flag is
 * set whenever an edit is recorded, so both commands follow the kind of data edited last. Both
 * commands report false while the active output's search tab is checked, and also when there is no
 * App or no window.
 */
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;


namespace Modules2.Replay.WPF.UndoRedo
{
    /// <summary>
    /// Base Commands for Undo-Redo operations
    /// </summary>
    public class UndoRedoCommandBase
    {
        #region Fields
        private ICommand m_undoCommand;
        private ICommand m_redoCommand;
        /// <summary>
        /// Captured once at construction. It is null when the running application is not this App
        /// type.
        /// </summary>
        private App m_App;
        #endregion //Fields

        #region Constructor
        public UndoRedoCommandBase()
        {
            m_App = Application.Current as App;
        }
        #endregion //Constructor

        #region Commands
        public ICommand UndoCommand
        {
            get
            {
                // Each read builds a new RelayCommand and stores it in the field. Its predicate is
                // evaluated again on every CommandManager requery.
                return m_undoCommand = new RelayCommand(() => SetUndoAction()
            , () => IsUndoActionPossible());
            }
        }

        public ICommand RedoCommand
        {
            get
            {
                return m_redoCommand = new RelayCommand(() => SetRedoAction()
            , () => IsRedoActionPossible());
            }
        }
        #endregion // Commands

        #region Actions
        private void SetUndoAction()
        {
            MainWindow window = m_App.Window;
            if (window != null)
            {
                if (UndoRedoModelBase.IsClipsData)
                {
                    window.GetCurrentClipsModel().Undo();
                }
                else
                {
                    window.GetCurrentPlaylistModel().Undo();
                }
            }
        }

        private bool IsUndoActionPossible()
        {
            MainWindow window = m_App == null ? null : m_App.Window;

            // IsSearchTabChecked is indexed by the active output, so each output has its own
            // search state. While that output's search tab is checked, undo is unavailable.
            if (window != null
             && window.IsSearchTabChecked[window.theModel.ActiveOutput] == false)
            {
                // The flag picks which model's stack is consulted, so CanUndo reflects only that
                // model.
                if (UndoRedoModelBase.IsClipsData)
                {
                    return window.GetCurrentClipsModel().CanUndo;
                }
                else
                {
                    return window.GetCurrentPlaylistModel().CanUndo;
                }
            }
            return false;
        }

        private void SetRedoAction()
        {
            MainWindow window = m_App.Window;
            if (window != null)
            {
                if (UndoRedoModelBase.IsClipsData)
                {
                    window.GetCurrentClipsModel().Redo();
                }
                else
                {
                    window.GetCurrentPlaylistModel().Redo();
                }
            }
           
        }

        private bool IsRedoActionPossible()
        {
            MainWindow window = m_App == null ? null : m_App.Window;

            // Uses the same gating as undo. The redo stacks gain entries only through undo,
            // because recording any new edit clears them.
            if (window != null
              && window.IsSearchTabChecked[window.theModel.ActiveOutput] == false)
            {
                if (UndoRedoModelBase.IsClipsData)
                {
                    return window.GetCurrentClipsModel().CanRedo;
                }
                else
                {
                    return window.GetCurrentPlaylistModel().CanRedo;
                }
            }
            return false;
        }
        #endregion //Actions
    }
}
