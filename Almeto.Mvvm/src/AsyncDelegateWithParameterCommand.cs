using System;
using System.Threading.Tasks;

namespace Almeto.Mvvm
{
    /// <summary>
    /// Command that runs an asynchronous job with the command's parameter: while the job runs the command
    /// cannot run again, the job reports its progress to onProgress, and when it ends its result goes to
    /// onFinished, or its exception to onError (without onError the exception is thrown again).
    /// </summary>
    /// <typeparam name="TParameter">Type of parameter</typeparam>
    /// <typeparam name="TProgress">Type of the progress the job reports</typeparam>
    /// <typeparam name="TResult">Type of the job's result</typeparam>
    public class AsyncDelegateWithParameterCommand<TParameter, TProgress, TResult> : CommandBase
    {
        private readonly Func<TParameter, IProgress<TProgress>, Task<TResult>> _execute;
        private readonly Func<TParameter, bool> _canExecute;
        private readonly Action<TProgress> _onProgress;
        private readonly Action<TResult> _onFinished;
        private readonly Action<Exception> _onError;
        private bool _isExecuting;

        public AsyncDelegateWithParameterCommand(Func<TParameter, IProgress<TProgress>, Task<TResult>> execute, Func<TParameter, bool> canExecute = null,
            Action<TProgress> onProgress = null, Action<TResult> onFinished = null, Action<Exception> onError = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            _onProgress = onProgress;
            _onFinished = onFinished;
            _onError = onError;
        }

        public override bool CanExecute(object parameter)
        {
            return !_isExecuting && (_canExecute == null || _canExecute(parameter == null ? default(TParameter) : (TParameter)parameter));
        }

        public override async void Execute(object parameter)
        {
            _isExecuting = true;
            InvalidateCanExecute();
            try
            {
                var progress = new Progress<TProgress>(n => _onProgress?.Invoke(n));
                _onFinished?.Invoke(await _execute((TParameter)parameter, progress));
            }
            catch (Exception error) when (_onError != null)
            {
                _onError(error);
            }
            finally
            {
                _isExecuting = false;
                InvalidateCanExecute();
            }
        }

        /// <summary>
        /// Tells the command's sources that <see cref="CanExecute"/> may have changed.
        /// </summary>
        public void InvalidateCanExecute()
        {
            RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// <see cref="AsyncDelegateWithParameterCommand{TParameter, TProgress, TResult}"/> for a job without result.
    /// </summary>
    public class AsyncDelegateWithParameterCommand<TParameter, TProgress> : AsyncDelegateWithParameterCommand<TParameter, TProgress, object>
    {
        public AsyncDelegateWithParameterCommand(Func<TParameter, IProgress<TProgress>, Task> execute, Func<TParameter, bool> canExecute = null,
            Action<TProgress> onProgress = null, Action onFinished = null, Action<Exception> onError = null)
            : base(async (parameter, progress) => { await execute(parameter, progress); return null; },
                canExecute, onProgress, result => onFinished?.Invoke(), onError)
        {
        }
    }
}
