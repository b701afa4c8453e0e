/*
 * Adapts a parameterless action and an optional predicate to ICommand and ignores the command
 * parameter. Requery notifications come from WPF's CommandManager.
 */
using System;
using System.Windows.Input;

namespace Modules2.Replay.WPF.UndoRedo
{
    public class RelayCommand : ICommand
    {
        #region Fields
        readonly Action m_execute;
        readonly Func<bool> m_canExecute;
        #endregion // Fields

        #region Constructors
        public RelayCommand(Action execute): this(execute,null){ }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // If execute is null, both fields stay unset, so any canExecute passed alongside it is
            // dropped as well.
            if (execute != null)
            {
                m_execute = execute;
                m_canExecute = canExecute;
            }
        }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled.
            return m_canExecute == null || m_canExecute(); 
        }

        public void Execute(object parameter)
        {
            m_execute();
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are hooked to CommandManager.RequerySuggested only when a predicate exists.
            // Without one the answer can never change, so subscribing has no effect.
            add
            {
                if (m_canExecute != null)
                    CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (m_canExecute != null)
                    CommandManager.RequerySuggested -= value;
            }
        }
        #endregion // ICommand Members
    }
}
