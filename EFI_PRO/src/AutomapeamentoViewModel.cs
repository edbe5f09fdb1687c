/*
 * Shows the progress of an automapping run and offers a cancel command tied to a token source
 * supplied by the caller, so cancelling reaches every holder of that same source.
 */
using System.Threading;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace EFI_PRO
{
    /// <summary>
    /// O automapeamento em andamento: o seu progresso e o pedido do usuário para pará-lo.
    /// </summary>
    internal class AutomapeamentoViewModel : Confirmation
    {
        private readonly CancellationTokenSource _cancellation;
        private int _progresso;

        public AutomapeamentoViewModel(CancellationTokenSource cancellation)
        {
            _cancellation = cancellation;
            // Can-execute turns false once cancellation is requested, but it is re-read only when
            // the command raises CanExecuteChanged.
            CancelarCommand = new DelegateCommand(_cancellation.Cancel, () => !_cancellation.IsCancellationRequested);
        }

        public int Progresso
        {
            get { return _progresso; }
            set
            {
                // Every assignment notifies, even when the value repeats.
                _progresso = value;
                RaisePropertyChanged(() => Progresso);
            }
        }

        public DelegateCommand CancelarCommand { get; private set; }
    }
}
