/*
 * Checks the async commands. One reports progress, hands its result to onFinished and becomes
 * executable again. The other takes a parameter, honours its canExecute and routes its exception
 * to onError.
 */
using System;
using System.Threading.Tasks;
using Almeto.Mvvm;
using Xunit;

namespace Tests
{
    public class AsyncDelegateCommandTests
    {
        // A tarefa, quando termina a tempo.
        private static async Task<T> Logo<T>(Task<T> tarefa)
        {
            Assert.Same(tarefa, await Task.WhenAny(tarefa, Task.Delay(5000)));
            return await tarefa;
        }

        [Fact]
        public async Task A_running_job_reports_progress_then_hands_its_result_to_onFinished_and_frees_the_command()
        {
            var progresso = new TaskCompletionSource<int>();
            var resultado = new TaskCompletionSource<bool>();
            var liberar = new TaskCompletionSource<bool>();
            // The job reports 50 and then waits on liberar, so the command is still running when
            // CanExecute is checked.
            var command = new AsyncDelegateCommand<int, bool>(async progress =>
                {
                    progress.Report(50);
                    return await liberar.Task;
                },
                () => true, n => progresso.TrySetResult(n), resultado.SetResult, resultado.SetException);
            var mudancas = 0;
            var livreNoFim = new TaskCompletionSource<bool>();
            // The command is expected to raise CanExecuteChanged twice, at start and at end; at
            // the second raise it should be executable again.
            command.CanExecuteChanged += (sender, e) =>
            {
                if (++mudancas == 2)
                    livreNoFim.SetResult(command.CanExecute(null));
            };

            command.Execute(null);
            // The command is disabled while its job runs.
            Assert.False(command.CanExecute(null));
            Assert.Equal(50, await Logo(progresso.Task));
            liberar.SetResult(true);

            Assert.True(await Logo(resultado.Task));
            Assert.True(await Logo(livreNoFim.Task));
        }

        [Fact]
        public async Task A_job_with_a_parameter_runs_only_when_allowed_and_sends_its_failure_to_onError()
        {
            var erro = new TaskCompletionSource<Exception>();
            var terminou = false;
            var command = new AsyncDelegateWithParameterCommand<byte, int>(async (mapa, progress) =>
                {
                    // The exception is thrown after the first await, inside the running task, not
                    // during Execute.
                    await Task.Yield();
                    throw new InvalidOperationException("mapa " + mapa);
                },
                mapa => mapa < 4, onFinished: () => terminou = true, onError: erro.SetResult);

            // The predicate receives the parameter: 4 is refused and 3 is allowed.
            Assert.False(command.CanExecute((byte)4));
            Assert.True(command.CanExecute((byte)3));
            command.Execute((byte)3);

            Assert.Equal("mapa 3", (await Logo(erro.Task)).Message);
            // onFinished is not called when the job fails.
            Assert.False(terminou);
        }
    }
}
