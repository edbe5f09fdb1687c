/*
 * Base ICommand that leaves CanExecute and Execute to subclasses and lets them raise
 * CanExecuteChanged, with EventArgs.Empty when no arguments are given.
 */
using System;
using System.Windows.Input;

namespace Almeto.Mvvm
{
    public abstract class CommandBase : ICommand
    {
        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

        public event EventHandler CanExecuteChanged;

        protected void RaiseCanExecuteChanged(EventArgs args)
        {
            // With no subscribers, raising does nothing.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, args);
            }
        }

        protected void RaiseCanExecuteChanged()
        {
            RaiseCanExecuteChanged(EventArgs.Empty);
        }
    }
}
