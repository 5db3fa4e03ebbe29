// Replacement for WAF's System.Waf.Applications.DelegateCommand (the WAF package is not served here):
// a command that calls a delegate.
using System.Windows.Input;

namespace System.Waf.Applications
{
    /// <summary>
    /// A command that calls a delegate when it is executed.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        public DelegateCommand(Action<object> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Occurs when CanExecute may answer otherwise; it never does.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Gets whether the command can execute: always.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
