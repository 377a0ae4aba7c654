using System;
using System.Windows.Input;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Command that can always run.
    /// </summary>
    public class ExecutableCommand : ICommand
    {
        private readonly Action _execute;

        public ExecutableCommand(Action execute)
        {
            _execute = execute;
        }

        // Never raised: the command can always run.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
