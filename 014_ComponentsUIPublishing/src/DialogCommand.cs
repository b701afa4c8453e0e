/*
 * Wraps a parameterless action as an always-enabled ICommand, so dialog models can bind buttons to
 * their own private methods.
 */
using System;
using System.Windows.Input;

namespace Components.UI.Publishing
{
    public sealed class DialogCommand : ICommand
    {
        #region Fields
        private readonly Action Action;
        #endregion

        #region Events
        /// <summary>
        /// The interface event is implemented explicitly and forwarded to a private event, so
        /// handlers are stored here and only this class can raise it.
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            add
            {
                CanExecuteChanged += value;
            }
            remove
            {
                CanExecuteChanged -= value;
            }
        }

        private event EventHandler CanExecuteChanged;
        #endregion

        #region Constructor(s)
        public DialogCommand(Action action)
        {
            Action = action;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The parameter is ignored, and a null action makes the call a no-op.
        /// </summary>
        public void Execute(object parameter)
        {
            if (Action != null)
            {
                Action();
            }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }
        #endregion
    }
}
