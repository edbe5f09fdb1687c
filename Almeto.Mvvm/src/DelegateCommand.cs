/*
 * Two commands that hand their work to delegates the caller supplies. DelegateCommand<T> casts the
 * command parameter to T and passes it to both delegates, while DelegateCommand ignores the
 * parameter. When no can-execute delegate is given, the command can always run.
 */
using System;

namespace Almeto.Mvvm
{
    /// <summary>
    /// Command with generic parameter
    /// </summary>
    /// <typeparam name="T">Type of parameter</typeparam>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private Func<T, bool> _canExecuteFunc;
        private Action<T> _executeAction;

        public DelegateCommand(Action<T> executeAction, Func<T, bool> canExecuteFunc)
        {
            _executeAction = executeAction;
            _canExecuteFunc = canExecuteFunc;
        }

        public DelegateCommand(Action<T> executeAction)
            : this(executeAction, n=>true)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // A null parameter becomes default(T), so a binding with no parameter asks canExecute
            // with null for reference types and with zero or false for value types.
            return _canExecuteFunc(parameter == null ? default(T) : (T)parameter);
        }

        public override void Execute(object parameter)
        {
            _executeAction((T)parameter);
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private Func<bool> _canExecuteFunc;
        private Action _executeAction;

        public DelegateCommand(Action executeAction, Func<bool> canExecuteFunc)
        {
            _executeAction = executeAction;
            _canExecuteFunc = canExecuteFunc;
        }

        public DelegateCommand(Action executeAction)
            : this(executeAction, () => true)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return _canExecuteFunc();
        }

        public override void Execute(object parameter)
        {
            _executeAction();
        }
    }
}
