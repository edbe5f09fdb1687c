/*
 * Exposes CommandBase's protected CanExecuteChanged raisers publicly so outside code can trigger
 * re-evaluation.
 */
using System;

namespace Almeto.Mvvm
{
    public abstract class DelegateCommandBase : CommandBase
    {
        public void CallRaiseCanExecuteChanged(EventArgs args)
        {
            RaiseCanExecuteChanged(args);
        }

        public void CallRaiseCanExecuteChanged()
        {
            RaiseCanExecuteChanged();
        }
    }
}
