using System;
using System.Threading.Tasks;

namespace Almeto.Mvvm
{
    /// <summary>
    /// <see cref="AsyncDelegateWithParameterCommand{TParameter, TProgress, TResult}"/> for a job that takes no parameter.
    /// </summary>
    /// <typeparam name="TProgress">Type of the progress the job reports</typeparam>
    /// <typeparam name="TResult">Type of the job's result</typeparam>
    public class AsyncDelegateCommand<TProgress, TResult> : AsyncDelegateWithParameterCommand<object, TProgress, TResult>
    {
        public AsyncDelegateCommand(Func<IProgress<TProgress>, Task<TResult>> execute, Func<bool> canExecute = null,
            Action<TProgress> onProgress = null, Action<TResult> onFinished = null, Action<Exception> onError = null)
            : base((parameter, progress) => execute(progress), canExecute == null ? null : new Func<object, bool>(parameter => canExecute()),
                onProgress, onFinished, onError)
        {
        }
    }

    /// <summary>
    /// <see cref="AsyncDelegateWithParameterCommand{TParameter, TProgress}"/> for a job that takes no parameter and has no result.
    /// </summary>
    /// <typeparam name="TProgress">Type of the progress the job reports</typeparam>
    public class AsyncDelegateCommand<TProgress> : AsyncDelegateWithParameterCommand<object, TProgress>
    {
        public AsyncDelegateCommand(Func<IProgress<TProgress>, Task> execute, Func<bool> canExecute = null,
            Action<TProgress> onProgress = null, Action onFinished = null, Action<Exception> onError = null)
            : base((parameter, progress) => execute(progress), canExecute == null ? null : new Func<object, bool>(parameter => canExecute()),
                onProgress, onFinished, onError)
        {
        }
    }
}
