using System;
using System.Windows.Input;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Command that can run while its condition holds; WPF asks again whenever CommandManager
    /// suggests a requery.
    /// </summary>
    public class ConditionalCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public ConditionalCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
