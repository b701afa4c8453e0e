/*
 * Adapts an Action<T> to ICommand for typed command parameters. CanExecute is always true and
 * CanExecuteChanged is never raised.
 */
using System;
using System.Windows.Input;

namespace Framework.UI.Video
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _action;

        public DelegateCommand(Action<T> action)
        {
            _action = action;
        }

        #region ICommand Members

        public void Execute(object parameter)
        {
            // A parameter that is not a T, including null, is not passed on; a message naming T
            // and the parameter is posted instead.
            if (parameter is T)
                _action.Invoke((T)parameter);
            else
                Components.UI.Config.NotificationSystem.Instance.AddMessage("Wrong parameter for DelegateCommand<" + typeof(T).ToString() + ">: " + (parameter != null ? parameter.ToString() : "null"));
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        #endregion
    }
}
