using System;
using System.Windows.Input;

namespace Framework.UI.Commands
{
    /// <summary>
    /// Command that runs an action with the command parameter; it can always execute.
    /// </summary>
    public class DelegateCommandWithParameter : ICommand
    {
        private readonly Action<object> _action;

        public DelegateCommandWithParameter(Action<object> action)
        {
            _action = action;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }
    }
}
