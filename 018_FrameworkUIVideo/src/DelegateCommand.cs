/*
 * Adapts a parameterless Action to ICommand: Execute ignores its parameter and runs the action,
 * CanExecute always returns true, and this class never raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace Framework.UI.Video
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _action;

        public DelegateCommand(Action action)
        {
            _action = action;
        }

        #region ICommand Members

        public void Execute(object parameter)
        {
            _action.Invoke();
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        #endregion
    }
}
